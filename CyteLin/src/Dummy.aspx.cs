/*
 * A page whose Load does nothing; it only declares its form.
 */
using System;

namespace CyteLin
{
    public partial class Dummy : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
