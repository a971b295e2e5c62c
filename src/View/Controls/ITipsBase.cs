using System.Windows.Controls;

namespace MessageCenterUI.View.Controls
{
    /// <summary>
    /// The card contract shared by the notice, progress, document and clipboard tips, through
    /// which the groups insert, update, order and remove their cards.
    /// </summary>
    public interface ITipsBase
    {
        bool EffectAnimationTag { get; set; }

        void UpdateContext(object context);

        void InsertIntoParent(Panel parent_container, object data_context, bool animation, int index = 0);

        void RemoveTips(bool animation = true);

        ConstDefine.TIPS_LEVEL GetTipsLevel();

        long GetTipsTimestamp();
    }
}
