using System.IO;
using System.Threading.Tasks;

namespace Solribex.Presentation.View
{
    /// <summary>
    /// Asks the user for the files of a shapefile.
    /// </summary>
    public abstract class OpenShapeFileDialog
    {
        /// <summary>
        /// Opens the picked geometry (.shp) and attribute (.dbf) files, geometry first; either
        /// stream is null when the user did not pick that file.
        /// </summary>
        public abstract Task<(Stream shp, Stream dbf)> OpenShapeFileAsync();
    }
}
