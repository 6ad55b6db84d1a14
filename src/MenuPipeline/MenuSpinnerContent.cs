/*
 * Menu item content that holds spinner items in a list; callers can fill the list but cannot
 * replace it.
 */
using System.Collections.Generic;

namespace MenuPipeline
{
    public class MenuSpinnerContent : BaseMenuItemContent
    {
        public List<SpinnerItemContent> SpinnerItems
        {
            get { return spinnerItems; }
        }
        List<SpinnerItemContent> spinnerItems = new List<SpinnerItemContent>();
    }
}
