#pragma warning disable 1591

/// <summary>
///PreviewReportExcel 的ASP.NET 應用程式核心
///</summary>
public partial class PreviewReportExcel : global::System.Web.UI.Page, global::System.Web.SessionState.IRequiresSessionState {
    
    /// <summary>
    ///ScriptManager1 控制項。
    ///</summary>
    /// <remarks>
    ///自動產生的欄位。
    ///若要進行修改，請將欄位宣告從設計工具檔移到程式碼後置檔。
    ///</remarks>
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    
    /// <summary>
    ///lblMessage 控制項。
    ///</summary>
    /// <remarks>
    ///自動產生的欄位。
    ///若要進行修改，請將欄位宣告從設計工具檔移到程式碼後置檔。
    ///</remarks>
    protected global::System.Web.UI.WebControls.Label lblMessage;
    
    /// <summary>
    ///UpdatePanel1 控制項。
    ///</summary>
    /// <remarks>
    ///自動產生的欄位。
    ///若要進行修改，請將欄位宣告從設計工具檔移到程式碼後置檔。
    ///</remarks>
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    
    /// <summary>
    ///UpdateProgress1 控制項。
    ///</summary>
    /// <remarks>
    ///自動產生的欄位。
    ///若要進行修改，請將欄位宣告從設計工具檔移到程式碼後置檔。
    ///</remarks>
    protected global::System.Web.UI.UpdateProgress UpdateProgress1;
    
    /// <summary>
    ///form1 控制項。
    ///</summary>
    /// <remarks>
    ///自動產生的欄位。
    ///若要進行修改，請將欄位宣告從設計工具檔移到程式碼後置檔。
    ///</remarks>
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    
    /// <summary>
    ///Profile 屬性。
    ///</summary>
    protected new global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    /// <summary>
    ///ApplicationInstance 屬性。
    ///</summary>
    protected global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    
    /// <summary>
    ///VerifyRenderingInServerForm 方法。
    ///</summary>
    public override void VerifyRenderingInServerForm(global::System.Web.UI.Control control) {
    }
}

#pragma warning restore 1591
