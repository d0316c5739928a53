/*
 * Builds three fixed key/label lists that the menu editor binds to its choice controls: link
 * targets, menu positions and menu kinds. The constructor fills each SortedList once, and each
 * property returns that same list instance, so a caller that changes a list changes it for the
 * whole provider.
 */
using System.Collections;

namespace PelsaVio.Web
{
    /// <summary>The choice lists of the menu editor (bound as key/value).</summary>
    public class MenuProvider
    {
        SortedList target = new SortedList();
        SortedList location = new SortedList();
        SortedList attributer = new SortedList();

        public MenuProvider()
        {
            target.Add("_blank", "新窗口");
            target.Add("_self", "本窗口");
            location.Add("1", "主导航");
            location.Add("2", "底部导航");
            attributer.Add("0", "单页");
            attributer.Add("1", "文章");
            attributer.Add("2", "图片");
            attributer.Add("3", "产品");
            attributer.Add("4", "留言");
            attributer.Add("5", "招聘");
            // The keys are strings, so the list sorts them as text: 901 comes after 5 because '9'
            // follows '5', not because it is the larger number.
            attributer.Add("901", "链接");
        }

        /// <summary>Link targets: key = menu.Target.</summary>
        public SortedList Target
        {
            get { return target; }
        }

        /// <summary>Menu positions: key = menu.Location.</summary>
        public SortedList Location
        {
            get { return location; }
        }

        /// <summary>Menu kinds: key = menu.Attributer.</summary>
        public SortedList Attributer
        {
            get { return attributer; }
        }
    }
}
