/*
 * Process-wide holder of the main action button view and its orientation, created on the first
 * read of Current. Open and Close show or hide that view.
 */
namespace jalvoVan.Core.Controls
{
    public sealed class CoaFloatingactionbutton
    {
        private static CoaFloatingactionbutton current;

        private CoaFloatingactionbutton() { }

        public static CoaFloatingactionbutton Current
        {
            get
            {
                if (current == null)
                {
                    current = new CoaFloatingactionbutton();
                }
                return current;
            }
        }

        public ActionButtonView MainButtonView { get; set; }

        public StackActionOrientation ActionOrientation { get; set; }

        public void Open()
        {
            // MainButtonView must be assigned before Open or Close is called; otherwise both throw
            // NullReferenceException.
            MainButtonView.IsVisible = true;
        }

        public void Close()
        {
            MainButtonView.IsVisible = false;
        }
    }
}
