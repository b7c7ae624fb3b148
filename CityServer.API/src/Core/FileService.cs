using System;
using System.IO;
using System.Net;
using CityServer.DAL.Code;

namespace CityServer.API.Core
{
    public static class FileService
    {
        /// <summary>
        /// Stores a photo of a request, given as a URL to fetch or as Base64 content, in every size
        /// (Contact_centerHelper.UpdateImage) and returns the stored file's path relative to the site.
        /// </summary>
        public static string SaveToFile(long requestId, string urlOrPhoto)
        {
            byte[] content;
            string fileName = null;
            Uri uri;
            if (Uri.TryCreate(urlOrPhoto, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                using (var client = new WebClient())
                    content = client.DownloadData(uri);
                fileName = Guid.NewGuid().ToString("N") + Path.GetExtension(uri.AbsolutePath);
            }
            else
                content = Convert.FromBase64String(urlOrPhoto);

            string imagePath;
            using (var stream = new MemoryStream(content))
                new Contact_centerHelper().UpdateImage(stream, fileName, requestId, out imagePath);
            return imagePath.TrimStart('/');
        }
    }
}
