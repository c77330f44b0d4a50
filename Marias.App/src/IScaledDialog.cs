using System.Windows.Media;

namespace Marias.App
{
    /// <summary>
    /// A dialog control whose content DialogHelper scales to the window size.
    /// </summary>
    public interface IScaledDialog
    {
        ScaleTransform ScaleTransform { get; }
    }
}
