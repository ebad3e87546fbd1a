// The group-header and item loaders of JalmeBex_WorkTableView's four error lists: the page's own header, the shared error-fix row.
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_WorkTableView : ContentPage
    {
        /// <summary>
        /// Each call inflates a new view from the template CreateGroupHeaderTemplate returns, so
        /// every group header gets its own instance. All four header loaders share that template,
        /// so a header layout change belongs there.
        /// </summary>
        private object LoadErrorWait2ConfirmGroupHeaderTemplate()
        {
            return CreateGroupHeaderTemplate().CreateContent();
        }

        /// <summary>
        /// All four item loaders return ErrorFixTemplates.Item(), so the rows of every list look
        /// alike and a change there reaches all four lists.
        /// </summary>
        private object LoadErrorWait2ConfirmItemTemplate()
        {
            return ErrorFixTemplates.Item();
        }

        private object LoadErrorWait2FixGroupHeaderTemplate()
        {
            return CreateGroupHeaderTemplate().CreateContent();
        }

        private object LoadErrorWait2FixItemTemplate()
        {
            return ErrorFixTemplates.Item();
        }

        private object LoadErrorFixingGroupHeaderTemplate()
        {
            return CreateGroupHeaderTemplate().CreateContent();
        }

        private object LoadErrorFixingItemTemplate()
        {
            return ErrorFixTemplates.Item();
        }

        private object LoadErrorFixedGroupHeaderTemplate()
        {
            return CreateGroupHeaderTemplate().CreateContent();
        }

        private object LoadErrorFixedItemTemplate()
        {
            return ErrorFixTemplates.Item();
        }
    }
}
