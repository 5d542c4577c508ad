using System.Windows.Forms;

namespace Elvafen.Integration.Winner.App
{
    /// <summary>
    /// Hands out the program's forms.
    /// </summary>
    public interface IFormProvider
    {
        /// <summary>
        /// With prepared set, the form's window handle exists when it is returned, so events from
        /// worker threads can Invoke onto it before it is first shown.
        /// </summary>
        T Get<T>(bool prepared = false) where T : Form;
    }
}
