using System;
using System.Reflection;
using System.Windows.Markup;

namespace TELREBEX.Client.Data
{
    /// <summary>
    /// Lets a layout name an enumeration and receive its option list by looking up an EnumProvider
    /// property with the same name.
    /// </summary>
    public class EnumExtension : MarkupExtension
    {

        /// <summary>
        /// Each member name must match an EnumProvider property name exactly, because the lookup is
        /// by string. Renaming a member without its property makes the extension return null.
        /// </summary>
        public enum TypeEnum
        {

            BusinessRecord,
            OrganizationType, //organizationType
            RefundState, //refundState
            ExportType, //exportType
            Status,//状态
            Gender,//性别
            InvoiceType,//发票类型
            ClientStatus,//客户状态
            ClientSource,//客户来源
            ClientType,//客户类型
            BillingMode,//计费模式
            VolumetricMethod,//体积方法
            UserStatus,//User status
            PriceType,//对应TRANSIT_COST的type
            DateType,//用户日志中的时间筛选类型
            OrderStatus,//订单的状态
            IsCharge,//是否支付
            PaymentMethod,//支付方式
            InputType,//录入方式
            TrackStatus,//Order track status
            LabelType,
            GoodsType,
            InputDataType,//数据录入方式列表
            PaymentType,//收支类型(收支明细)
            PaymentStatus,//支付状态(收支明细)
            BillStatus,//帐单状态(帐单管理)
            BillType,//帐单类别(帐单管理)
            TrackingSource,//跟踪来源
            OrderCollectionStatus,//订单揽件状态
            DesType,//目的地类型
            LandPlace,//入件地
            IsPayment,//付款标记
            PickUpStatus,//取货状态
            PackingListStatus,//(装箱单)状态
            SpecialProducts,//产品类型是否包含特殊产品
            PageNumber,//分页页数列表
            DeliveryType,//配送方式类型
            Action,//操作
            ProductChannelDeliveryType,//派送方式类型
            ProductChannelType,//报关类型
            /// <summary>
            /// Unlike the other members, this combined type needs a Type argument passed by the
            /// caller.
            /// </summary>
            PublicEnum,// Status、Gender、InvoiceType、ClientStatus、OrderStatus合并类型需要自己传参Type
            VolumetricWeightMode, // 体积重选择方式
            VolumetricWeightType, // 体积重根据多少重量方式
            CompesationType, // 补偿金类型
            BankAccount, //银行账号
            CooperationState,//客户合作状态
            MatchingMethod,//匹配方式
            PayMethod,     //支付方式
            FeeReleaseStatus, //费用释放状态
            LabelPaperRatio, //标签纸张比例
            Chargeback,//拒付
        }

        #region 公共选项
        public TypeEnum? Type { get; set; }
        /// <summary>
        /// Copied onto the provider before the lookup, so the returned list may start with a
        /// placeholder entry.
        /// </summary>
        public bool Optional { get; set; } = false;
        #endregion

        #region 公共函数

        public EnumExtension() { }
        public EnumExtension(TypeEnum type) { Type = type; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Type != null)
            {
                // A new provider is created on every evaluation, so values are built again rather
                // than shared between uses.
                EnumProvider provider = new EnumProvider();
                provider.Optional = Optional;
                // The property is found by the enum member name. A member with no matching
                // property yields null, not an error.
                PropertyInfo pi = provider.GetType().GetProperty(Type.ToString());
                if (pi != null) return pi.GetValue(provider);
                else return null;
            }
            else
            {
                // With no Type set there is nothing to look up, so the binding receives null.
                return null;
            }
        }

        #endregion
    }
}
