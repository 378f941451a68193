using System.Windows.Forms;

namespace RfidController
{
    /// <summary>
    /// 所有窗体的基类
    /// </summary>
    public class FrmFormet : Form
    {
    }
}
