/*
 * Converts a System.Drawing.Image to an OLE IPictureDisp. It subclasses AxHost, which has a
 * private constructor here, only to reach AxHost's protected static converter.
 */
namespace NorvoLix {
    
    
    internal class ImageConverter : System.Windows.Forms.AxHost {
        
        private ImageConverter() : 
                base(null) {
        }
        
        public static stdole.IPictureDisp Convert(System.Drawing.Image image) {
            return ((stdole.IPictureDisp)(System.Windows.Forms.AxHost.GetIPictureDispFromPicture(image)));
        }
    }
}
