// Stand-in for the AjaxControlToolkit controls the pages name (no registry here serves the toolkit).
using System;
using System.Web.UI;

namespace AjaxControlToolkit
{
    // ModalPopupExtender: its popup control is on the page only after Show(), until Hide().
    public class ModalPopupExtender : Control
    {
        public string TargetControlID { get; set; }
        public string PopupControlID { get; set; }

        public void Show()
        {
            ViewState["Shown"] = true;
        }

        public void Hide()
        {
            ViewState["Shown"] = false;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Control popup = NamingContainer.FindControl(PopupControlID);
            if (popup != null)
            {
                // Toggles server-side Visible, so a hidden popup is not rendered at all; the
                // toolkit renders it and hides it in the browser.
                popup.Visible = ViewState["Shown"] != null && (bool)ViewState["Shown"];
            }
        }
    }

    // CalendarExtender: no member is called; it renders nothing and the date is typed into its text box.
    public class CalendarExtender : Control
    {
        public string TargetControlID { get; set; }
        public string Format { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
        }
    }
}
