/*
 * Two fixed URL prefixes: a bundled pdf.js viewer path that ends in "file=", and a maps app URL
 * scheme.
 */
namespace TelreRen.Constants
{
    public static class GeneralConstants
    {
        public const string AndroidPDFPath = "file:///android_asset/pdfjs/web/viewer.html?file=";

        public const string MapRoute = "comgooglemaps://"; 
    }
}
