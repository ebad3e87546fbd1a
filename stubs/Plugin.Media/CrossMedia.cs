// Stand-in for Plugin.Media.CrossMedia (Plugin.Media): the phone's camera and gallery. The photo taken or picked
// is the image file named by the setting SAPP_PHOTO_FILE; with no such setting the person cancels (null).
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new DeviceMedia();

        class DeviceMedia : IMedia
        {
            public bool IsCameraAvailable => true;

            public bool IsTakePhotoSupported => true;

            public Task<bool> Initialize()
            {
                return Task.FromResult(true);
            }

            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
            {
                return Task.FromResult(Photo());
            }

            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
            {
                return Task.FromResult(Photo());
            }

            static MediaFile Photo()
            {
                var path = Environment.GetEnvironmentVariable("SAPP_PHOTO_FILE");
                if (string.IsNullOrEmpty(path))
                    return null;
                if (!File.Exists(path))
                    throw new FileNotFoundException("SAPP_PHOTO_FILE names no file.", path);
                return new MediaFile(Path.GetFullPath(path));
            }
        }
    }
}
