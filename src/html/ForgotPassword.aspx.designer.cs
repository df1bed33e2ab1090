#pragma warning disable 1591

namespace ASP {
    
    
    /// <summary>
    ///ForgotPassword 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段定义。修改字段可能会更改页面的设计器状态。
    ///</remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Compilation.WrapperFileGenerator", "16.0.0.0")]
    public partial class html_ForgotPassword {
        /// <summary>
        ///txtEmail 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段定义。修改字段可能会更改页面的设计器状态。
        ///</remarks>
        protected global::System.Web.UI.WebControls.TextBox txtEmail;
        
        /// <summary>
        ///RequiredFieldValidator3 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段定义。修改字段可能会更改页面的设计器状态。
        ///</remarks>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        
        /// <summary>
        ///RegularExpressionValidator1 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段定义。修改字段可能会更改页面的设计器状态。
        ///</remarks>
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        
        /// <summary>
        ///txtSubmit 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段定义。修改字段可能会更改页面的设计器状态。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Button txtSubmit;
        
        /// <summary>
        ///lbl_pass_msg 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段定义。修改字段可能会更改页面的设计器状态。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Label lbl_pass_msg;
        
        /// <summary>
        ///Label1 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段定义。修改字段可能会更改页面的设计器状态。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Label Label1;
    }
}
