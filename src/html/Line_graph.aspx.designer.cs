#pragma warning disable 1591

namespace ASP {
    
    
    /// <summary>
    ///html_Line_graph 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段定义。修改字段可能会更改页面的设计器状态。
    ///</remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Compilation.WrapperFileGenerator", "16.0.0.0")]
    public partial class html_Line_graph {
        /// <summary>
        ///DropDownList1 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段定义。修改字段可能会更改页面的设计器状态。
        ///</remarks>
        protected global::System.Web.UI.WebControls.DropDownList DropDownList1;
        
        /// <summary>
        ///SqlDataSource1 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段定义。修改字段可能会更改页面的设计器状态。
        ///</remarks>
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
        
        /// <summary>
        ///chart_show_line_graph_popup 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段定义。修改字段可能会更改页面的设计器状态。
        ///</remarks>
        protected global::System.Web.UI.DataVisualization.Charting.Chart chart_show_line_graph_popup;
    }
}
