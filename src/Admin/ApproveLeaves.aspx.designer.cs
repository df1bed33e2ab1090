#pragma warning disable 1591

namespace ASP {
    
    
    /// <summary>
    ///Admin_ApproveLeaves 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段定义。修改字段可能会更改页面的设计器状态。
    ///</remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Compilation.WrapperFileGenerator", "16.0.0.0")]
    public partial class Admin_ApproveLeaves {

        protected global::System.Web.UI.UpdateProgress UpdateProgress2;
        
        /// <summary>
        ///GridView1 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段定义。修改字段可能会更改页面的设计器状态。
        ///</remarks>
        protected global::System.Web.UI.WebControls.GridView GridView1;
        
        /// <summary>
        ///lblMsg 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段定义。修改字段可能会更改页面的设计器状态。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Label lblMsg;
        
        /// <summary>
        ///btnApprove 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段定义。修改字段可能会更改页面的设计器状态。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Button btnApprove;
        
        /// <summary>
        ///lblTestChk 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段定义。修改字段可能会更改页面的设计器状态。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Label lblTestChk;
        
        /// <summary>
        ///Panel4 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段定义。修改字段可能会更改页面的设计器状态。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Panel Panel4;

        /// <summary>
        ///Panel1 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段定义。修改字段可能会更改页面的设计器状态。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Panel Panel1;

        /// <summary>
        ///UpdatePanel1 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段定义。修改字段可能会更改页面的设计器状态。
        ///</remarks>
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;

        /// <summary>
        ///Master 属性。
        ///</summary>
        /// <remarks>
        ///自动生成的属性定义。
        ///</remarks>
        public new html_MasterPage Master {
            get {
                return ((html_MasterPage)(base.Master));
            }
        }
    }
}
