using Microsoft.Practices.Prism.ViewModel;

namespace TELREBEX.Client.ViewModels.Finance
{
    /// <summary>
    /// 应收: 选择变化时重新计算剩余金额
    /// </summary>
    public class ReceivableViewModel : NotificationObject
    {
        public void FindRemainAmount()
        {
        }
    }
}
