using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using CityServer.BLL.Core;
using CityServer.DAL.Helpers;
using Xunit;

namespace CityServer.Tests
{
    public class ImageTests
    {
        private static MemoryStream Png(int width, int height)
        {
            var stream = new MemoryStream();
            using (var bmp = new Bitmap(width, height))
                bmp.Save(stream, ImageFormat.Png);
            stream.Position = 0;
            return stream;
        }

        [Fact]
        public void IsImage_TellsPicturesFromOtherFiles()
        {
            Assert.True(MiscHelper.IsImage(Png(4, 3)));
            Assert.False(MiscHelper.IsImage(new MemoryStream(Encoding.UTF8.GetBytes("not a picture"))));
        }

        [Fact]
        public void Resize_FitsIntoTheBoxKeepingProportionsAndNeverEnlarges()
        {
            var img = MiscHelper.GetImage(Png(1600, 800));
            var fitted = MiscHelper.Resize(img, 800, 600);
            Assert.Equal(800, fitted.Width);
            Assert.Equal(400, fitted.Height);

            var small = MiscHelper.Resize(MiscHelper.GetImage(Png(100, 50)), 1280, 1280);
            Assert.Equal(100, small.Width);
            Assert.Equal(50, small.Height);
        }

        [Fact]
        public void FileName_CarriesTheSizeSuffixInTheRequestsBeforeFolder()
        {
            var original = MiscHelper.getimg_file_name("photo.jpg", ImageFormats.Original, "abc");
            var detail = MiscHelper.getimg_file_name("photo.jpg", ImageFormats.BrowserDetail, "abc");
            Assert.Equal(Path.Combine(MiscHelper.GalleryPath, "abc", "before", "photo.jpg"), original);
            Assert.Equal(Path.Combine(MiscHelper.GalleryPath, "abc", "before", "photo_m.jpg"), detail);
            Assert.True(Directory.Exists(Path.Combine(MiscHelper.GalleryPath, "abc", "before", "thumbs")));
        }
    }
}
