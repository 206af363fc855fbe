using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Quarovan.Standard.Forms.DExpress
{
    public class SplashDialog : XtraForm
    {
    }
}
