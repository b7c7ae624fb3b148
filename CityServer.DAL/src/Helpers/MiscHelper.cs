using CityServer.BLL.Core;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace CityServer.DAL.Helpers
{
    /// <summary>
    /// Photos of appeals: they live in images/gallery/{folder}/{before|after} under the web root (or
    /// the appSettings key "GalleryPath"), each in every size of AppImageFormats, with a copy in thumbs/.
    /// </summary>
    public static class MiscHelper
    {
        public static readonly Dictionary<ImageFormats, ImageInfo> AppImageFormats = new Dictionary<ImageFormats, ImageInfo>
        {
            { ImageFormats.Original, new ImageInfo { Suffix = "" } },
            { ImageFormats.BrowserList, new ImageInfo { Width = 320, Height = 240, Suffix = "_s" } },
            { ImageFormats.BrowserDetail, new ImageInfo { Width = 800, Height = 600, Suffix = "_m" } },
            { ImageFormats.MaxSize, new ImageInfo { Width = 1280, Height = 1280, Suffix = "_l" } }
        };

        public static string GalleryPath
        {
            get
            {
                var path = ConfigurationManager.AppSettings["GalleryPath"];
                return string.IsNullOrEmpty(path)
                    ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "images", "gallery")
                    : path;
            }
        }

        /// <summary>
        /// The disk folder of one kind ("before" or "after") of a request's photos, made with its thumbs.
        /// </summary>
        public static string getimg_folder_name(string folder, string kind)
        {
            var path = Path.Combine(GalleryPath, folder, kind);
            Directory.CreateDirectory(Path.Combine(path, "thumbs"));
            return path;
        }

        /// <summary>
        /// The web path of a request's "before" photos.
        /// </summary>
        public static string getlinkimg_folder_name(string folder)
        {
            return "/images/gallery/" + folder + "/before/";
        }

        /// <summary>
        /// Where one size of an uploaded file goes: name + size suffix + extension in the "before" folder.
        /// </summary>
        public static string getimg_file_name(string fileName, ImageFormats format, string tempFolder)
        {
            var name = Path.GetFileNameWithoutExtension(fileName);
            var ext = Path.GetExtension(fileName);
            if (string.IsNullOrEmpty(ext))
                ext = ".png";
            return Path.Combine(getimg_folder_name(tempFolder, "before"), name + AppImageFormats[format].Suffix + ext);
        }

        public static bool IsImage(Stream stream)
        {
            try
            {
                using (var img = GetImage(stream))
                    return img != null;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (stream.CanSeek)
                    stream.Position = 0;
            }
        }

        public static Image GetImage(Stream stream)
        {
            if (stream.CanSeek)
                stream.Position = 0;
            return Image.FromStream(stream);
        }

        /// <summary>
        /// The image fitted into width x height, its proportions kept and never enlarged; null when
        /// it can't be drawn.
        /// </summary>
        public static Image Resize(Image image, int width, int height)
        {
            try
            {
                double scale = Math.Min(1.0, Math.Min((double)width / image.Width, (double)height / image.Height));
                int w = Math.Max(1, (int)Math.Round(image.Width * scale));
                int h = Math.Max(1, (int)Math.Round(image.Height * scale));
                var result = new Bitmap(w, h);
                using (var g = Graphics.FromImage(result))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(image, 0, 0, w, h);
                }
                return result;
            }
            catch (Exception ex)
            {
                Logger.TraceLogST(ex.ToString());
                return null;
            }
        }
    }
}
