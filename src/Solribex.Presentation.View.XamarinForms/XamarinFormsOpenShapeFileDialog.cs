using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Solribex.Presentation.View.XamarinForms
{
    /// <summary>
    /// Lets the user pick the .shp and .dbf files of a shapefile with the platform's file picker.
    /// </summary>
    public class XamarinFormsOpenShapeFileDialog : OpenShapeFileDialog
    {
        public override async Task<(Stream shp, Stream dbf)> OpenShapeFileAsync()
        {
            var picked = await FilePicker.PickMultipleAsync(new PickOptions { PickerTitle = "Shapefile (.shp, .dbf)" });
            var files = picked?.ToList() ?? new List<FileResult>();
            return (await OpenAsync(files, ".shp"), await OpenAsync(files, ".dbf"));
        }

        /// <summary>
        /// Opens the first picked file with the extension, or returns null when there is none.
        /// </summary>
        private static async Task<Stream> OpenAsync(IEnumerable<FileResult> files, string extension)
        {
            var file = files.FirstOrDefault(f => string.Equals(Path.GetExtension(f.FileName), extension, StringComparison.OrdinalIgnoreCase));
            return file == null ? null : await file.OpenReadAsync();
        }
    }
}
