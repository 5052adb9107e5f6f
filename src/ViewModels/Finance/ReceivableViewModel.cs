using Microsoft.Practices.Prism.ViewModel;

namespace TELREBEX.Client.ViewModels.Finance
{
    /// <summary>
    /// 应收: 第一版代码未说明剩余金额由什么算出、其行从何而来, 故 FindRemainAmount 不做计算
    /// </summary>
    public class ReceivableViewModel : NotificationObject
    {
        public void FindRemainAmount()
        {
        }
    }
}
