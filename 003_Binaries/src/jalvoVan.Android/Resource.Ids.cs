// The resource ids MyMessagingService uses that the committed Resource.Designer.cs lacks (values after its last drawable id, and a mipmap type of their own).
namespace jalvoVan.Droid
{
    public partial class Resource
    {
        public partial class Drawable
        {
            // aapt resource value: 0x7f070261
            public const int call_icon = 2131165793;

            // aapt resource value: 0x7f070262
            public const int ic_stat_name = 2131165794;
        }

        public partial class Mipmap
        {
            // aapt resource value: 0x7f0c0000
            public const int appicon = 2131492864;
        }
    }
}
