// Stands in for Xamarin.Essentials' speech and launcher: the voices are the cultures the host
// knows, and what would be spoken or opened is reported on the host's output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Xamarin.Essentials' Locale also has an Id; in this stub a voice is known only by language,
    /// country and display name.
    /// </summary>
    public class Locale
    {
        internal Locale(string language, string country, string name)
        {
            Language = language;
            Country = country;
            Name = name;
        }

        public string Language { get; }

        // Three-letter region code, as the phone reports it ("GBR", "VNM").
        public string Country { get; }

        public string Name { get; }
    }

    public class SpeechOptions
    {
        public Locale Locale { get; set; }

        public float? Pitch { get; set; }

        public float? Volume { get; set; }
    }

    public static class TextToSpeech
    {
        public static Task<IEnumerable<Locale>> GetLocalesAsync()
        {
            var locales = new List<Locale>();
            foreach (var culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                try
                {
                    var region = new RegionInfo(culture.Name);
                    locales.Add(new Locale(culture.TwoLetterISOLanguageName, region.ThreeLetterISORegionName, culture.DisplayName));
                }
                catch (ArgumentException)
                {
                }
            }
            return Task.FromResult<IEnumerable<Locale>>(locales);
        }

        public static Task SpeakAsync(string text, SpeechOptions options)
        {
            if (string.IsNullOrWhiteSpace(text))
                throw new ArgumentNullException(nameof(text), "Text cannot be null or empty string");
            if (options?.Volume < 0 || options?.Volume > 1)
                throw new ArgumentOutOfRangeException(nameof(options.Volume));
            if (options?.Pitch < 0 || options?.Pitch > 2)
                throw new ArgumentOutOfRangeException(nameof(options.Pitch));
            var voice = options?.Locale == null ? "default voice" : $"{options.Locale.Language}-{options.Locale.Country}";
            Console.WriteLine($"[TextToSpeech] ({voice}, volume {options?.Volume}, pitch {options?.Pitch}) {text}");
            return Task.CompletedTask;
        }
    }

    public class ReadOnlyFile
    {
        public ReadOnlyFile(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }

    /// <summary>
    /// Xamarin.Essentials' OpenFileRequest also carries a title, and its ReadOnlyFile a content
    /// type; this stub keeps only the file's full path.
    /// </summary>
    public class OpenFileRequest
    {
        public ReadOnlyFile File { get; set; }
    }

    public static class Launcher
    {
        public static Task OpenAsync(OpenFileRequest request)
        {
            if (request?.File == null)
                throw new ArgumentNullException(nameof(request));
            if (!System.IO.File.Exists(request.File.FullPath))
                throw new System.IO.FileNotFoundException("File not found", request.File.FullPath);
            Console.WriteLine($"[Launcher] open file {request.File.FullPath}");
            return Task.CompletedTask;
        }
    }
}
