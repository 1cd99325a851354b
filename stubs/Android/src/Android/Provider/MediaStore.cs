// Stand-in for Mono.Android's Android.Provider.MediaStore: the shared media collections (images, downloads) and their
// column names. Their content URIs map to the device folder through ContentResolver.
namespace Android.Provider
{
    public static class MediaStore
    {
        public static class IMediaColumns
        {
            public const string DisplayName = "_display_name";
            public const string MimeType = "mime_type";
            public const string RelativePath = "relative_path";
        }

        public static class Images
        {
            public static class Media
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/images/media");

                public static class InterfaceConsts
                {
                    public const string DisplayName = IMediaColumns.DisplayName;
                }
            }
        }

        public static class Downloads
        {
            public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/downloads");
        }
    }
}
