using System;
using System.Globalization;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;
using System.Web.Configuration;
using System.Xml.Serialization;

namespace CyteLin
{
    /// <summary>
    /// Marked as a WCF service contract in the namespace SevenIPMWS.
    /// AspNetCompatibilityRequirements set to Allowed lets the host run the service with or without
    /// ASP.NET compatibility mode. The class declares no fields, so no state carries over from one
    /// call to the next inside this class; each operation works from its own parameters and the
    /// static business classes it calls.
    /// </summary>
    [ServiceContract(Namespace = "SevenIPMWS")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class Maestro
    {
        #region <Métodos>

        #region <GET>

        [OperationContract]
        [WebGet]
        public string GetDatosCombo(int IdJuego, string LangCode)
        {
            // The body is a single call inside this try, so any exception from HTMLSelects.Datos
            // becomes the HTML error paragraph below instead of escaping as a service fault.
            try
            {
                // The text from HTMLSelects.Datos is returned as it comes, with no placeholder
                // replacement and no src rewriting.
                return CyteLin.Business.HTMLSelects.Datos(IdJuego);
            }
            catch (Exception ex)
            {
                // GetCurrentMethod is called inside the catch block but still reports the
                // enclosing method, so MetodoError holds GetDatosCombo. That name is what places
                // the failure in the trace text.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                // Trace_Message_Error is used as a composite format string. The method name is
                // argument 0 and the exception object is argument 1, so a placeholder for argument
                // 1 receives ex.ToString(), stack trace included.
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                // First log channel. It receives the short exception message, Error priority, the
                // formatted trace text and the Error event type. It runs before the guarded
                // database write and outside that write's try.
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Second log channel, inside its own try. The empty catch below swallows any
                // failure of the database write, so the caller still receives the error paragraph
                // built after it.
                try
                {
                    // The record takes the exception message as Title and the full ex.ToString()
                    // as Message, stamped with local time. Environment supplies MachineName,
                    // UserDomainName (stored in AppDomainName) and the whole CommandLine (stored
                    // in ProcessName). EventID is 0 and the process id and thread name are empty
                    // strings.
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    // A new Logica instance is created for this one call, because DataBaseLogError
                    // is called as an instance method. The other Logica calls in this class are
                    // static.
                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                CultureInfo MyCultureInfo = new CultureInfo(LangCode);
                // The reply is a SevenMsgError paragraph: a bold label from L.LBL with key
                // LblGENWrongQuery and a colon, a break tag, then L.ERR applied to the exception
                // message with every square bracket removed. Example: if that text were "[x] y",
                // the paragraph would end in "x y".
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Returns a paged log-sheet table for the caller between two dates. Tokens are decrypted,
        /// both gates are checked, Inicio and Final are parsed with the culture named by LangCode,
        /// and the text from Tablas.LogSheet has four fixed words swapped for L.LBL values. Pagina
        /// is forwarded unchanged.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetLogSheet(string Inicio, string Final, int Pagina, string U, string N, string D, string I, string LangCode)
        {
            // Decryption, the gates, parsing and the Replace chain all run in this try. If U or D
            // decrypts to non-numeric text, int.Parse throws FormatException before any security
            // check runs, and the request ends in the error reply.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));

                // The two gates are joined with &&. VerificarSesion runs only when the management
                // configuration reports SEGURIDAD_LIBERADA, and it receives the still-encrypted
                // tokens with the LOGINTER login type. If either gate fails, control goes to the
                // else branch, which throws.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // This culture is the format provider for both DateTime.Parse calls below, so
                    // LangCode decides field order. A day-first culture reads the leading number
                    // as the day; a month-first culture reads it as the month.
                    CultureInfo MyCultureInfo = new CultureInfo(LangCode);
                    // Both bounds start at today's date at midnight and keep that value whenever
                    // the matching input cannot be parsed.
                    DateTime Ini = DateTime.Today;
                    DateTime Fin = DateTime.Today;
                    // Each bound is parsed in its own try so that a bad Inicio does not stop Final
                    // from being read, and the reverse.
                    try
                    {
                        // A null or unreadable Inicio throws inside this try. The empty catch
                        // swallows it and leaves Ini at today, so the request goes on instead of
                        // failing.
                        Ini = DateTime.Parse(Inicio, MyCultureInfo);
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        // Same fallback for the upper bound. If both inputs are bad,
                        // Tablas.LogSheet receives today as both bounds.
                        Fin = DateTime.Parse(Final, MyCultureInfo);
                    }
                    catch (Exception)
                    {
                    }

                    // Tablas.LogSheet receives the identity and the page number as given. Each
                    // Replace is ordinal, case-sensitive and global over the returned text. The
                    // literal word Página becomes the LblGENPage label, and the keys LblGENDate,
                    // LblGENObservations and LblGENPermit become their own L.LBL values.
                    return CyteLin.Business.Tablas.LogSheet(Ini, Fin, Pagina, CDUsrSesion)
                        .Replace("Página", L.LBL("LblGENPage"))
                        .Replace("LblGENDate", L.LBL("LblGENDate"))
                        .Replace("LblGENObservations", L.LBL("LblGENObservations"))
                        .Replace("LblGENPermit", L.LBL("LblGENPermit"));
                }
                else
                {
                    // Reached when either gate fails. The thrown message comes from L.ERR with key
                    // LblGENWrongUserSession, and the catch below copies that text verbatim into
                    // the reply.
                    CultureInfo MyCultureInfo = new CultureInfo(LangCode);
                    throw new Exception(L.ERR("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetLogSheet, which identifies this operation in the trace
                // text.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                // Writes the short message and the formatted trace through LogGenie before the
                // database record is attempted.
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database logging is guarded so that its failure cannot take the place of the
                // reply built below.
                try
                {
                    // Same record layout as the other operations, with the full exception text in
                    // Message and the exception message as Title.
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                CultureInfo MyCultureInfo = new CultureInfo(LangCode);
                // This reply differs from the common one. After the L.LBL label it appends
                // Memoria.Error, a newline, the raw exception message, then the HTML-encoded
                // Inicio, the letter F, the HTML-encoded Final and Pagina, with no separators.
                // Example: Inicio "a<b", Final "c" and Pagina 2 add "a&lt;bFc2" after the message.
                return "<p class=\"SevenMsgError\">" + L.LBL("LblGENWrongQuery") + "</br> " + CyteLin.Globals.Memoria.Error + "\n" + ex.Message + HttpUtility.HtmlEncode(Inicio) + "F" + HttpUtility.HtmlEncode(Final) + Pagina + "</p>";
            }
        }

        /// <summary>
        /// Returns the editable menu form. The accordion from Logica.GetAccordion, called with 1
        /// and the session identity's U value, is wrapped in a SevenMenu div and followed by a
        /// two-cell table. One cell holds a submit button labelled Save and the other a button that
        /// calls mostrarAjaxAccordion, labelled Cancel.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetAccordionForm(string U, string N, string D, string I, string LangCode, int SubDir)
        {
            // Identity construction sits inside the try, so token values that cannot be decrypted
            // or parsed end in the error paragraph like any other failure.
            try
            {
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Same two gates as the other session-bound operations. VerificarSesion is reached
                // only when the configuration check passes.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    CultureInfo MyCultureInfo = new CultureInfo(LangCode);
                    // ImgFilter is the replacement for every occurrence of src=" in the finished
                    // HTML. It is unchanged unless SubDir is exactly 1, in which case it gains a
                    // ../ prefix. Example: with SubDir 1, src="img/disk.png" becomes
                    // src="../img/disk.png"; with SubDir 0 or 2 it stays as written.
                    String ImgFilter = "src=\"";
                    if (SubDir == 1) { ImgFilter = "src=\"../"; }
                    // The steps run in this order. The $HAYOPCIONES$ marker is stripped from the
                    // accordion text, the markup is assembled, LblGENSave and LblGENCancel become
                    // L.LBL values, and the src rewrite runs last over the whole string. That last
                    // step also rewrites any src attribute inside the accordion HTML, not only the
                    // two button icons.
                    return
                     ("<div id=\"SevenMenu\">" + "\n" +
                        CyteLin.Business.Logica.GetAccordion(1, CDUsrSesion.U, LangCode, CDUsrSesion).Replace("$HAYOPCIONES$", "") +
                    "</div>" + "\n" +
                    "<table width=\"100%\">" + "\n" +
                        "<tr>" + "\n" +
                            "<td width=\"50%\">" + "\n" +
                                "<button type=\"submit\" style=\"width: 100%;\"><table><tr><td>" +
                                "<img src=\"img/disk.png\" /></td><td>" +
                                "<span style=\"font-size: 8pt;\">LblGENSave</span></td></tr></table></button></td>" + "\n" +
                            "<td width=\"50%\">" + "\n" +
                               "<button type=\"button\" onclick=\"mostrarAjaxAccordion();\" style=\"width: 100%;\"><table><tr><td>" +
                               "<img src=\"img/arrow-return-180-left.png\" /></td><td>" +
                               "<span style=\"font-size: 8pt;\">LblGENCancel</span></td></tr></table></button></td>" + "\n" +
                        "</tr>" + "\n" +
                    "</table>" + "\n"
                    ).Replace("LblGENSave", L.LBL("LblGENSave")).Replace("LblGENCancel", L.LBL("LblGENCancel")).Replace("src=\"", ImgFilter);

                }
                else
                {
                    // Both gates must pass; otherwise this throw sends control to the catch, whose
                    // reply carries the L.ERR text for LblGENWrongUserSession.
                    CultureInfo MyCultureInfo = new CultureInfo(LangCode);
                    throw new Exception(L.ERR("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetAccordionForm.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                // Logged through LogGenie first, outside the guarded block, so this entry is
                // attempted before the database record.
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // The empty catch below keeps a failed database write from replacing the HTML
                // reply.
                try
                {
                    // Record fields mirror those of the other operations; only the exception
                    // content differs.
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                CultureInfo MyCultureInfo = new CultureInfo(LangCode);
                // Error reply in the common form: the bold LblGENWrongQuery label, a break tag,
                // and the L.ERR text of the message with square brackets removed.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }


        /// <summary>
        /// Read-only counterpart of GetAccordionForm. Logica.GetAccordion is called with 0 and 0
        /// instead of 1 and the identity's U value. The accordion is followed by a single button
        /// that calls mostrarAjaxAccordionUser.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetAccordion(string U, string N, string D, string I, string LangCode, int SubDir)
        {
            // Every step from decryption onward runs in this try, so any failure ends in the error
            // paragraph.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Gate order matters: when the configuration check fails, VerificarSesion is never
                // called.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // Culture object for LangCode; LangCode also goes to Logica.GetAccordion
                    // below.
                    CultureInfo MyCultureInfo = new CultureInfo(LangCode);
                    // Same image-path rule as GetAccordionForm: SubDir 1 adds ../ to every src
                    // attribute, and any other value leaves paths alone.
                    String ImgFilter = "src=\"";
                    if (SubDir == 1) { ImgFilter = "src=\"../"; }
                    // The $HAYOPCIONES$ marker is removed from the accordion text before wrapping.
                    // Only the LblGENCustomizeMyMenu placeholder is localised. The src rewrite
                    // then runs over both the accordion HTML and the user.png icon.
                    return
                     ("<div id=\"SevenMenu\">" + "\n" +
                        CyteLin.Business.Logica.GetAccordion(0, 0, LangCode, CDUsrSesion).Replace("$HAYOPCIONES$", "") +
                    "</div>" + "\n" +
                    "<button type=\"button\" onclick=\"mostrarAjaxAccordionUser();\" style=\"width: 100%;\"><table><tr><td>" +
                    "<img src=\"img/user.png\" /></td><td>" +
                    "<span style=\"font-size: 8pt;\">LblGENCustomizeMyMenu</span></td></tr></table></button>").Replace("LblGENCustomizeMyMenu", L.LBL("LblGENCustomizeMyMenu")).Replace("src=\"", ImgFilter);
                }
                else
                {
                    // A failed gate throws with the L.ERR text for LblGENWrongUserSession, which
                    // the catch turns into the error paragraph.
                    CultureInfo MyCultureInfo = new CultureInfo(LangCode);
                    throw new Exception(L.ERR("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetAccordion, the operation name and not the Logica method of
                // the same name.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                // Logs through LogGenie before the guarded database record.
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Failure of the database write is swallowed so the reply below is still returned.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                CultureInfo MyCultureInfo = new CultureInfo(LangCode);
                // Common error reply: the LblGENWrongQuery label and the L.ERR text of the message
                // with square brackets removed.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }


        /// <summary>
        /// Returns the menu as jqGrid JSON instead of HTML. Logica.GetMenu receives 0, 0, LangCode
        /// and the identity, and jqGridGenie.DataTableToJQGridJSON serialises the table it returns.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetMenu(string U, string N, string D, string I, string LangCode, int SubDir)
        {
            // Decryption and the gates run in this try; a non-numeric U or D fails at int.Parse
            // before either gate.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Configuration state first, then the session check with the encrypted tokens and
                // LOGINTER.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    CultureInfo MyCultureInfo = new CultureInfo(LangCode);

                    // No placeholder replacement is done on this JSON, unlike the HTML operations
                    // above.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetMenu(0, 0, LangCode, CDUsrSesion));
                }
                else
                {
                    // When a gate fails, the L.ERR text for LblGENWrongUserSession becomes the
                    // exception message.
                    CultureInfo MyCultureInfo = new CultureInfo(LangCode);
                    throw new Exception(L.ERR("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetMenu.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // The empty catch after this try keeps a database logging failure from surfacing.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                CultureInfo MyCultureInfo = new CultureInfo(LangCode);
                // Same error paragraph as the other operations that use L.ERR on the message.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Same as GetMenu, except that Logica.GetMenu receives 1 and the session identity's U
        /// value instead of 0 and 0.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetMenuP(string U, string N, string D, string I, string LangCode, int SubDir)
        {
            // Token decryption and both gates run in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // VerificarSesion is short-circuited when the configuration check fails.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    CultureInfo MyCultureInfo = new CultureInfo(LangCode);

                    // The identity's U value is passed twice in effect: as the second argument and
                    // inside CDUsrSesion itself.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetMenu(1, CDUsrSesion.U, LangCode, CDUsrSesion));
                }
                else
                {
                    CultureInfo MyCultureInfo = new CultureInfo(LangCode);
                    // A failed gate becomes the LblGENWrongUserSession message from L.ERR.
                    throw new Exception(L.ERR("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetMenuP.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database logging is best-effort; its exception is discarded.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                CultureInfo MyCultureInfo = new CultureInfo(LangCode);
                // Common error paragraph with square brackets stripped from the L.ERR text.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Saves the four printer settings for the caller. The printer strings fill a
        /// ConfigUsuario, Logica.PutConfiguracionUsuario stores it with the identity, and the
        /// integer result is returned as text.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string PutConfiguracionUsuario(string IdOperador, string impresora, string impresora_cheq, string impresora_fact, string impresora_rec, string Eliminado, string U, string N, string D, string I, string LangCode)
        {
            // Every step runs in this try, so a bad token or a failing save ends in the error
            // paragraph.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates must pass before anything is written.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // A fresh ConfigUsuario; only the operator id and the four printer fields are
                    // set on it here.
                    CyteLin.Objects.ConfigUsuario CDConfigOperador = new CyteLin.Objects.ConfigUsuario();
                    // The operator id comes from the session identity's U value rather than from
                    // the request's query values.
                    CDConfigOperador.IdOperador = CDUsrSesion.U;
                    // The four printer values are copied verbatim. A missing query value arrives
                    // as null and is passed on as null.
                    CDConfigOperador.impresora = impresora;
                    CDConfigOperador.impresora_cheq = impresora_cheq;
                    CDConfigOperador.impresora_fact = impresora_fact;
                    CDConfigOperador.impresora_rec = impresora_rec;

                    int result = -1;
                    // Logica.PutConfiguracionUsuario's return value replaces the -1 set just above
                    // in every path that reaches the return.
                    result = CyteLin.Business.Logica.PutConfiguracionUsuario(CDConfigOperador, CDUsrSesion);
                    // Result mapping: exactly -2147483647 becomes the L.ERR text for
                    // LblGENUserNotAuthorized, and any other integer is returned through ToString.
                    // For example 3 gives "3" and -1 gives "-1".
                    return (result != -2147483647 ?
                        result.ToString() :
                        L.ERR("LblGENUserNotAuthorized"));
                }
                else
                {
                    // The session-failure message here comes from L.LBL, not L.ERR as in the
                    // operations above; the catch still applies L.ERR to it when building the
                    // reply.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds PutConfiguracionUsuario.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                // Written through LogGenie before the database record.
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Failure of the database write is swallowed so the reply is still produced.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // No CultureInfo is created on this path. The paragraph has the common form, with
                // square brackets removed from the L.ERR text.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        #endregion

        #region <GET JQGRID>

        /// <summary>
        /// Returns the HTMLSelects.Aplicaciones output for a module id. Only the configuration gate
        /// is checked: no Identidad is built and VerificarSesion is not called.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetAplicacionesCombo(string id_modulo, string I, string LangCode)
        {
            // The single gate and the parse run in this try, so a bad id_modulo becomes the error
            // paragraph.
            try
            {
                // Only SEGURIDAD_LIBERADA is required here; a session check does not run.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA)
                {
                    // id_modulo goes through int.Parse with no fallback, so null, empty or
                    // non-numeric text throws instead of becoming 0.
                    return CyteLin.Business.HTMLSelects.Aplicaciones(int.Parse(id_modulo));
                }
                else
                {
                    // Culture object for LangCode, created just before the throw.
                    CultureInfo MyCultureInfo = new CultureInfo(LangCode);
                    // Thrown when the configuration is not in the released state, with the L.ERR
                    // text for LblGENWrongUserSession.
                    throw new Exception(L.ERR("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetAplicacionesCombo.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // The database record is optional; a failure to write it is swallowed.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                CultureInfo MyCultureInfo = new CultureInfo(LangCode);
                // This family's reply differs from the common one. The bold label comes from L.ERR
                // rather than L.LBL, and it is followed by Memoria.Error, a newline and the raw
                // exception message with no bracket stripping.
                return "<p class=\"SevenMsgError\"><b>" + L.ERR("LblGENWrongQuery") + ":</b></br> " + CyteLin.Globals.Memoria.Error + "\n" + ex.Message + "</p>";
            }
        }

        /// <summary>
        /// Same gate and error reply as GetAplicacionesCombo; the parsed module id goes to
        /// HTMLSelects.DatosLog.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetDatosComboBS(string id_modulo, string I, string LangCode)
        {
            try
            {
                // Configuration state is the only gate; no identity is decrypted.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA)
                {
                    // A non-numeric id_modulo throws here and ends in the error paragraph.
                    return CyteLin.Business.HTMLSelects.DatosLog(int.Parse(id_modulo));
                }
                else
                {
                    CultureInfo MyCultureInfo = new CultureInfo(LangCode);
                    // A configuration state other than SEGURIDAD_LIBERADA leads to this throw.
                    throw new Exception(L.ERR("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetDatosComboBS.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database logging failures are discarded.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                CultureInfo MyCultureInfo = new CultureInfo(LangCode);
                // Reply as in GetAplicacionesCombo: the L.ERR label, Memoria.Error and the raw
                // message.
                return "<p class=\"SevenMsgError\"><b>" + L.ERR("LblGENWrongQuery") + ":</b></br> " + CyteLin.Globals.Memoria.Error + "\n" + ex.Message + "</p>";
            }
        }

        /// <summary>
        /// Same pattern as the other two combo operations, keyed by an application id; the result
        /// comes from HTMLSelects.Opciones.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetOpcionesCombo(string id_app, string I, string LangCode)
        {
            try
            {
                // Configuration check only, with no session verification.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA)
                {
                    // id_app must parse as an integer; otherwise the request fails into the catch.
                    return CyteLin.Business.HTMLSelects.Opciones(int.Parse(id_app));
                }
                else
                {
                    CultureInfo MyCultureInfo = new CultureInfo(LangCode);
                    // Throws the L.ERR session message when the configuration is not released.
                    throw new Exception(L.ERR("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetOpcionesCombo.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Guarded database write; any error from it is ignored.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                CultureInfo MyCultureInfo = new CultureInfo(LangCode);
                // Uses the L.ERR label, Memoria.Error and the raw message, as in the other combo
                // operations.
                return "<p class=\"SevenMsgError\"><b>" + L.ERR("LblGENWrongQuery") + ":</b></br> " + CyteLin.Globals.Memoria.Error + "\n" + ex.Message + "</p>";
            }
        }


        /// <summary>
        /// Lists terminals as jqGrid JSON. Eliminado decides loadAll, and the filter passed to
        /// Logica.GetTerminales always carries id_terminal 0.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetTerminales(string Eliminado, string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // Decryption, both gates and the listing call all run in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Configuration gate first; VerificarSesion runs only if that passes.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // loadAll defaults to false and changes only when Eliminado parses. Any
                    // numeric value other than 0 turns it on: "0" gives false, while "1" or "-2"
                    // give true. Null, empty or non-numeric text throws inside the inner try, the
                    // empty catch keeps false, and the request continues.
                    bool loadAll = false;
                    try
                    {
                        if (int.Parse(Eliminado) == 0)
                        {
                            loadAll = false;
                        }
                        else
                        {
                            loadAll = true;
                        }
                    }
                    catch
                    {

                    }

                    // Logica.GetTerminales gets the id-0 filter, loadAll and the identity.
                    // DataTableToJQGridJSON serialises the resulting table.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetTerminales(new CyteLin.Objects.Terminal { id_terminal = 0 }, loadAll, CDUsrSesion));
                }
                else
                {
                    // A failed gate throws with the L.LBL text for LblGENWrongUserSession.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetTerminales.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // A failure while writing the database record is swallowed here.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph; L.ERR is applied to the message and square brackets are
                // removed.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Inserts or updates one terminal from query values and returns Logica.PutTerminales'
        /// integer result as text. The active flag combines activa and Eliminado.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string PutTerminales(string id_terminal, string nombre, string activa, string Eliminado, string U, string N, string D, string I, string LangCode)
        {
            // All parsing and the save run in this try, so an unparsable required value aborts the
            // whole save.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Nothing is parsed or saved unless both gates pass.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // A new Terminal receives the id, name and active flag below.
                    CyteLin.Objects.Terminal CDTerm = new CyteLin.Objects.Terminal();

                    try
                    {
                        // A missing or non-numeric id becomes 0 through the catch, and that 0
                        // reaches Logica.PutTerminales like any other id.
                        CDTerm.id_terminal = int.Parse(id_terminal);
                    }
                    catch
                    {
                        CDTerm.id_terminal = 0;
                    }
                    // nombre is copied as received, null included.
                    CDTerm.nombre = nombre;
                    // The flag is true only when activa parses to 1 and Eliminado does not parse
                    // to 1. With activa "1", Eliminado "0" gives true and Eliminado "1" gives
                    // false. The && short-circuits, so Eliminado is parsed only when activa is 1.
                    // A non-numeric activa, or a non-numeric Eliminado alongside activa 1, throws.
                    CDTerm.activa = (int.Parse(activa) == 1 && int.Parse(Eliminado) != 1 ? true : false);

                    int result = -1;

                    // The Logica result replaces the -1 placeholder.
                    result = CyteLin.Business.Logica.PutTerminales(CDTerm, CDUsrSesion);

                    // -2147483647 maps to the LblGENUserNotAuthorized text; any other value is
                    // returned as its decimal string.
                    return (result != -2147483647 ?
                        result.ToString() :
                        L.ERR("LblGENUserNotAuthorized"));
                }
                else
                {
                    // The session-failure exception uses the L.LBL text.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds PutTerminales.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Best-effort database log; errors from it are ignored.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph built from L.ERR of the message.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }


        /// <summary>
        /// Lists entities as jqGrid JSON. The filter is an Entidad with id_juego 0, and loadAll
        /// comes from Eliminado.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetEntidades(string Eliminado, string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // Everything from decryption to serialisation is inside this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Configuration must be released before the session tokens are verified.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // Any numeric Eliminado other than 0 sets loadAll; unparsable text leaves it
                    // false because the empty catch swallows the FormatException.
                    bool loadAll = false;
                    try
                    {
                        if (int.Parse(Eliminado) == 0)
                        {
                            loadAll = false;
                        }
                        else
                        {
                            loadAll = true;
                        }
                    }
                    catch
                    {

                    }
                    // The id-0 filter, loadAll and the identity go to Logica.GetEntidades, and the
                    // table it returns is turned into JSON.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetEntidades(new CyteLin.Objects.Entidad { id_juego = 0 }, loadAll, CDUsrSesion));
                }
                else
                {
                    // Throws the L.LBL session message when either gate fails.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetEntidades.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Failure to store the database record does not stop the error reply.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // The error reply has square brackets stripped from the L.ERR text.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }


        /// <summary>
        /// Returns the front-base choices in jqGrid combo form: HTMLSelects.Get_BasesFrontCombo_JQ
        /// supplies a table, and DataTableToJQGridCombo formats it instead of
        /// DataTableToJQGridJSON.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string Get_BasesFrontCombo(string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // Tokens are decrypted and checked in this try even though the lookup itself takes no
            // arguments.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates are required before the lookup.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // DataTableToJQGridCombo is the combo-list serialiser, unlike the grid
                    // serialiser used by the list operations.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridCombo(CyteLin.Business.HTMLSelects.Get_BasesFrontCombo_JQ());
                }
                else
                {
                    // A failed gate produces the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds Get_BasesFrontCombo.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // The database log write is wrapped so its errors are discarded.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common SevenMsgError paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Inserts or updates an entity. The id, the log_sheet flag and front_principal each fall
        /// back on bad input, while activo and Eliminado must parse when needed. The integer result
        /// is returned as text.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string PutEntidades(string id_juego, string descripcion, string activo, string log_sheet, string front_principal, string Eliminado, string U, string N, string D, string I, string LangCode)
        {
            // All parsing happens in this try; a strict parse that fails ends in the error reply
            // without saving.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates are checked before the Entidad is filled.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {

                    // A fresh Entidad is filled field by field below.
                    CyteLin.Objects.Entidad CDEntidad = new CyteLin.Objects.Entidad();

                    try
                    {
                        // A non-numeric or missing id_juego becomes 0 through the catch.
                        CDEntidad.id_juego = int.Parse(id_juego);
                    }
                    catch
                    {
                        CDEntidad.id_juego = 0;
                    }
                    // descripcion is copied unchanged.
                    CDEntidad.descripcion = descripcion;
                    try
                    {
                        // log_sheet is true only for the value 1. "0", "2" or text that fails to
                        // parse all give false.
                        CDEntidad.log_sheet = (int.Parse(log_sheet) == 1 ? true : false);
                    }
                    catch
                    {
                        CDEntidad.log_sheet = false;
                    }
                    try
                    {
                        // front_principal keeps any parsed integer; unparsable text gives 0.
                        CDEntidad.front_principal = int.Parse(front_principal);
                    }
                    catch
                    {
                        CDEntidad.front_principal = 0;
                    }
                    // Same rule as PutTerminales: activo must parse to 1 and Eliminado must not
                    // parse to 1. Eliminado is parsed only when activo is 1, thanks to
                    // short-circuit evaluation.
                    CDEntidad.activo = (int.Parse(activo) == 1 && int.Parse(Eliminado) != 1 ? true : false);

                    int result = -1;
                    // The Logica result replaces the -1 placeholder before mapping.
                    result = CyteLin.Business.Logica.PutEntidades(CDEntidad, CDUsrSesion);
                    // -2147483647 becomes the LblGENUserNotAuthorized message; any other value is
                    // returned as its decimal string.
                    return (result != -2147483647 ?
                        result.ToString() :
                        L.ERR("LblGENUserNotAuthorized"));
                }
                else
                {
                    // A failed gate throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds PutEntidades.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Errors from the database logger are swallowed.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }


        /// <summary>
        /// Lists data-source rows for one game: id_juego is parsed strictly into a Dato filter that
        /// goes to Logica.GetDatos, and the table comes back as jqGrid JSON.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetDatos(string id_juego, string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // Decryption, the gates and the strict id parse all run in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Configuration first, then the session check.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // id_juego has no fallback here, so null or non-numeric text throws and ends
                    // in the error paragraph.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetDatos(new CyteLin.Objects.Dato { id_juego = int.Parse(id_juego) }, CDUsrSesion));
                }
                else
                {
                    // The L.LBL session message is thrown when a gate fails.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetDatos.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database log failure is ignored.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Square brackets are removed from the L.ERR text in the reply.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }


        /// <summary>
        /// Inserts or updates a data-source record. Twelve query values fill a Dato,
        /// Logica.PutDatos stores it with the identity, and the result comes back as text. Only
        /// id_datos has a parse fallback; the other numeric fields must parse.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string PutDatos(string id_datos, string id_juego, string id_modulo, string base_datos, string descripcion, string origen_datos, string login, string password, string servidor, string backup_antes, string backup_desp, string linked_server, string Eliminado, string U, string N, string D, string I, string LangCode)
        {
            // A failure at any strict parse below exits through this try's catch, before
            // Logica.PutDatos is called.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates must pass before the record is built.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // A new Dato is filled field by field.
                    CyteLin.Objects.Dato CDDato = new CyteLin.Objects.Dato();
                    try
                    {
                        // An unparsable id_datos becomes 0 through the catch.
                        CDDato.id_datos = int.Parse(id_datos);
                    }
                    catch
                    {
                        CDDato.id_datos = 0;
                    }

                    // id_juego and id_modulo have no fallback. Empty or non-numeric text throws
                    // here, after id_datos is already set, and nothing is stored.
                    CDDato.id_juego = int.Parse(id_juego);
                    CDDato.id_modulo = int.Parse(id_modulo);
                    // The connection-related strings are copied as received; a null query value
                    // stays null.
                    CDDato.base_datos = base_datos;
                    CDDato.descripcion = descripcion;
                    CDDato.origen_datos = origen_datos;
                    CDDato.login = login;
                    CDDato.password = password;
                    CDDato.servidor = servidor;

                    // A null backup_antes is replaced by the empty string, and an empty string
                    // passes through unchanged, so both cases reach Logica as "".
                    if (backup_antes == null)
                    {
                        CDDato.backup_antes = "";
                    }
                    else
                    {
                        CDDato.backup_antes = backup_antes;
                    }
                    // Same null-to-empty rule for backup_desp.
                    if (backup_desp == null)
                    {
                        CDDato.backup_desp = "";
                    }
                    else
                    {
                        CDDato.backup_desp = backup_desp;
                    }
                    // linked_server gets no null substitution, unlike the two backup fields.
                    CDDato.linked_server = linked_server;
                    // eliminado is stored as the parsed integer, not reduced to a boolean, and
                    // non-numeric text throws.
                    CDDato.eliminado = int.Parse(Eliminado);

                    int result = -1;
                    // Logica.PutDatos receives the Dato and the identity.
                    result = CyteLin.Business.Logica.PutDatos(CDDato, CDUsrSesion);
                    // The sentinel -2147483647 becomes the LblGENUserNotAuthorized text; other
                    // results are returned as digits.
                    return (result != -2147483647 ?
                        result.ToString() :
                        L.ERR("LblGENUserNotAuthorized"));
                }
                else
                {
                    // A failed gate throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds PutDatos.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database logging is best-effort.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error reply.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Passes a server, database, user and password from the request to Logica.GetFechaHotelera
        /// inside a Dato, together with the identity, and returns the resulting table as jqGrid
        /// JSON.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetFechaHotelera(string Servidor, string BaseDatos, string User, string Pass, string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // Decryption, the gates and the call all run in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates guard the call that receives the connection values.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // Only servidor, base_datos, login and password are set on the Dato; every
                    // other field keeps whatever the new object holds.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetFechaHotelera(new CyteLin.Objects.Dato
                    {
                        servidor = Servidor,
                        base_datos = BaseDatos,
                        login = User,
                        password = Pass
                    }, CDUsrSesion));
                }
                else
                {
                    // The L.LBL session message is thrown when a gate fails.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetFechaHotelera.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // A failure of the database log write is discarded.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Writes a date through Logica.PutFechaHotelera. The connection fields go into a Dato,
        /// FechaHotelera is parsed with a fallback to the current time, and the integer result is
        /// returned as text.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string PutFechaHotelera(string Servidor, string BaseDatos, string User, string Pass, string FechaHotelera, string U, string N, string D, string I, string LangCode)
        {
            // The whole operation runs in this try; only the date parse has its own local
            // fallback.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates are required before the write.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // Holds the connection values for Logica.PutFechaHotelera.
                    CyteLin.Objects.Dato CDDato = new CyteLin.Objects.Dato();
                    DateTime FHotelera;

                    // Both branches of the parse below overwrite this value: either the parsed
                    // date or the current time.
                    FHotelera = new DateTime();
                    // Connection strings are copied as received.
                    CDDato.servidor = Servidor;
                    CDDato.base_datos = BaseDatos;
                    CDDato.login = User;
                    CDDato.password = Pass;
                    try
                    {
                        // DateTime.Parse without a provider uses the current thread culture, not
                        // LangCode. A missing or unreadable FechaHotelera becomes DateTime.Now,
                        // time of day included, instead of failing the request.
                        FHotelera = DateTime.Parse(FechaHotelera);
                    }
                    catch
                    {
                        FHotelera = DateTime.Now;
                    }
                    int result = -1;

                    // The Dato, the chosen date and the identity go to Logica.
                    result = CyteLin.Business.Logica.PutFechaHotelera(CDDato, FHotelera, CDUsrSesion);

                    // -2147483647 maps to the LblGENUserNotAuthorized text; other results are
                    // returned as digits.
                    return (result != -2147483647 ?
                        result.ToString() :
                        L.ERR("LblGENUserNotAuthorized"));
                }
                else
                {
                    // A failed gate throws with the L.LBL text.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds PutFechaHotelera.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Errors from the database logger are ignored.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common SevenMsgError paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }


        /// <summary>
        /// Lists companies as jqGrid JSON with an Empresa filter whose id_entidad is 0. Unlike the
        /// other list operations, it derives no loadAll flag; Logica.GetEmpresas takes only the
        /// filter and the identity.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetEmpresas(string Eliminado, string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // Decryption and both gates run in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Configuration first, then session verification.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // The filter always has id_entidad 0, whatever the request holds.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetEmpresas(new CyteLin.Objects.Empresa { id_entidad = 0 }, CDUsrSesion));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetEmpresas.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // A failed database log does not stop the reply.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Inserts or updates a company. The id and the Base64 logo fall back on bad input,
        /// fecha_entidad must parse, and the text fields are copied as received.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string PutEmpresas(string id_entidad, string nombre, string logo,
        string direccion1, string telefonos, string fax, string e_mail, string fecha_entidad, string juego_activo, string cedula, string U, string N, string D, string I, string LangCode)
        {
            // A failure of the strict date parse or of the save ends in the catch below.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates must pass before the Empresa is built.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // A fresh Empresa filled field by field.
                    CyteLin.Objects.Empresa CDEmpresa = new CyteLin.Objects.Empresa();


                    try
                    {
                        // An unparsable id_entidad becomes 0.
                        CDEmpresa.id_entidad = int.Parse(id_entidad);
                    }
                    catch
                    {
                        CDEmpresa.id_entidad = 0;
                    }
                    try
                    {
                        // logo arrives as Base64 text and valid input is decoded to bytes, for
                        // example "AQI=" gives the two bytes 1 and 2. Null or malformed text makes
                        // the catch set logo to null instead of failing the save.
                        CDEmpresa.logo = Convert.FromBase64String(logo);
                    }
                    catch
                    {
                        CDEmpresa.logo = null;
                    }

                    // Contact fields are copied verbatim, null included.
                    CDEmpresa.nombre = nombre;
                    CDEmpresa.direccion1 = direccion1;
                    CDEmpresa.telefonos = telefonos;
                    CDEmpresa.fax = fax;
                    CDEmpresa.e_mail = e_mail;
                    // fecha_entidad has no fallback. DateTime.Parse with the current thread
                    // culture throws on null or unreadable text, which sends the request to the
                    // error reply.
                    CDEmpresa.fecha_entidad = DateTime.Parse(fecha_entidad);
                    CDEmpresa.cedula = cedula;

                    int result = -1;
                    // Logica.PutEmpresas receives the filled Empresa and the identity.
                    result = CyteLin.Business.Logica.PutEmpresas(CDEmpresa, CDUsrSesion);
                    // Same result mapping: -2147483647 gives the not-authorized text, and any
                    // other value gives its digits.
                    return (result != -2147483647 ?
                        result.ToString() :
                        L.ERR("LblGENUserNotAuthorized"));
                }
                else
                {
                    // Throws the L.LBL session message when a gate fails.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds PutEmpresas.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // The database log write is wrapped so its failure is ignored.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Lists currencies as jqGrid JSON. The Moneda filter has id_mone 0, and loadAll comes from
        /// Eliminado.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetMonedas(string Eliminado, string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // All steps run in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates are required.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // A numeric Eliminado other than 0 sets loadAll to true, for example "1"; "0"
                    // or unparsable text leaves it false.
                    bool loadAll = false;
                    try
                    {
                        if (int.Parse(Eliminado) == 0)
                        {
                            loadAll = false;
                        }
                        else
                        {
                            loadAll = true;
                        }
                    }
                    catch
                    {

                    }
                    // Logica.GetMonedas receives the id-0 filter, loadAll and the identity.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetMonedas(new CyteLin.Objects.Moneda { id_mone = 0 }, loadAll, CDUsrSesion));
                }
                else
                {
                    // The L.LBL session message is thrown on gate failure.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetMonedas.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database logging errors are swallowed.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Inserts or updates a currency. The id and three flags fall back on bad input, tasa,
        /// comision, decimales and Eliminado must parse, and fecha_ult is set from the server
        /// clock.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string PutMonedas(string id_mone, string cod_mone, string desc_mone, string tasa, string comision, string decimales,
        string convertible, string facturable, string fecha_ult, string refer_mone, string Eliminado,
        string U, string N, string D, string I, string LangCode)
        {
            // Any failing strict parse leaves through this try's catch, before Logica is called.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates must pass.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // A fresh Moneda filled field by field.
                    CyteLin.Objects.Moneda CDMoneda = new CyteLin.Objects.Moneda();

                    try
                    {
                        // An unparsable id_mone becomes 0.
                        CDMoneda.id_mone = int.Parse(id_mone);
                    }
                    catch
                    {
                        CDMoneda.id_mone = 0;
                    }
                    try
                    {
                        // convertible is true only for the value 1; parse failures and other
                        // numbers give false.
                        CDMoneda.convertible = (int.Parse(convertible) == 1 ? true : false);
                    }
                    catch
                    {
                        CDMoneda.convertible = false;
                    }
                    try
                    {
                        // facturable follows the same rule: 1 gives true, and everything else
                        // gives false.
                        CDMoneda.facturable = (int.Parse(facturable) == 1 ? true : false);
                    }
                    catch
                    {
                        CDMoneda.facturable = false;
                    }
                    try
                    {
                        // refer_mone follows the same 1-only rule.
                        CDMoneda.refer_mone = (int.Parse(refer_mone) == 1 ? true : false);
                    }
                    catch
                    {
                        CDMoneda.refer_mone = false;
                    }

                    // Code and description strings are copied as received.
                    CDMoneda.cod_mone = cod_mone;
                    CDMoneda.desc_mone = desc_mone;
                    // tasa and comision use decimal.Parse with the current thread culture, so the
                    // decimal separator depends on the server and the same text can give different
                    // values on differently configured hosts. Unreadable text throws.
                    CDMoneda.tasa = decimal.Parse(tasa);
                    CDMoneda.comision = decimal.Parse(comision);
                    // decimales must parse as an integer; there is no fallback.
                    CDMoneda.decimales = int.Parse(decimales);
                    // fecha_ult is stamped with the server's current local time at the moment of
                    // the save.
                    CDMoneda.fecha_ult = DateTime.Now;
                    // eliminado is true only when Eliminado parses to 1. Non-numeric text throws
                    // here because no local catch surrounds it.
                    CDMoneda.eliminado = (int.Parse(Eliminado) == 1 ? true : false);
                    int result = -1;
                    // Logica.PutMonedas receives the Moneda and the identity.
                    result = CyteLin.Business.Logica.PutMonedas(CDMoneda, CDUsrSesion);
                    // -2147483647 maps to the not-authorized text; other results are returned as
                    // digits.
                    return (result != -2147483647 ?
                        result.ToString() :
                        L.ERR("LblGENUserNotAuthorized"));
                }
                else
                {
                    // Throws the L.LBL session message when a gate fails.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds PutMonedas.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // A failure of the database record write is discarded.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Lists nationalities as jqGrid JSON. The Nacionalidad filter has id_naci 0, and loadAll
        /// comes from Eliminado.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetNacionalidades(string Eliminado, string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // Decryption, the gates and the listing run in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Configuration check, then session check.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // Any numeric Eliminado except 0 makes loadAll true; unparsable input keeps
                    // the false default.
                    bool loadAll = false;
                    try
                    {
                        if (int.Parse(Eliminado) == 0)
                        {
                            loadAll = false;
                        }
                        else
                        {
                            loadAll = true;
                        }
                    }
                    catch
                    {

                    }

                    // Logica.GetNacionalidades receives the id-0 filter, loadAll and the identity.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetNacionalidades(new CyteLin.Objects.Nacionalidad { id_naci = 0 }, loadAll, CDUsrSesion));
                }
                else
                {
                    // Gate failure throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetNacionalidades.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database logging is best-effort.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Inserts or updates a nationality. The id falls back to 0, the two texts are copied, and
        /// eliminado is true only when Eliminado parses to 1.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string PutNacionalidades(string id_naci, string nacionalidad, string desc_nac, string Eliminado, string U, string N, string D, string I, string LangCode)
        {
            // A non-numeric Eliminado fails inside this try, before the save.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates guard the write.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {

                    // A new Nacionalidad filled below.
                    CyteLin.Objects.Nacionalidad CDNaci = new CyteLin.Objects.Nacionalidad();
                    try
                    {
                        // An unparsable id_naci becomes 0.
                        CDNaci.id_naci = int.Parse(id_naci);
                    }
                    catch
                    {
                        CDNaci.id_naci = 0;
                    }
                    // Both text fields are copied as received.
                    CDNaci.nacionalidad = nacionalidad;
                    CDNaci.desc_nac = desc_nac;
                    // Eliminado is parsed without a fallback: "1" gives true, other numbers give
                    // false, and text throws.
                    CDNaci.eliminado = (int.Parse(Eliminado) == 1 ? true : false);
                    int result = -1;
                    // Logica.PutNacionalidades receives the object and the identity.
                    result = CyteLin.Business.Logica.PutNacionalidades(CDNaci, CDUsrSesion);
                    // -2147483647 gives the LblGENUserNotAuthorized text; anything else gives
                    // digits.
                    return (result != -2147483647 ?
                        result.ToString() :
                        L.ERR("LblGENUserNotAuthorized"));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds PutNacionalidades.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // The database log write cannot override the reply.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Lists taxes as jqGrid JSON. The Impuesto filter has id_impu 0, and loadAll comes from
        /// Eliminado.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetImpuestos(string Eliminado, string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // Everything runs in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates are required.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // A non-zero numeric Eliminado sets loadAll; parse failures leave it false.
                    bool loadAll = false;
                    try
                    {
                        if (int.Parse(Eliminado) == 0)
                        {
                            loadAll = false;
                        }
                        else
                        {
                            loadAll = true;
                        }
                    }
                    catch
                    {

                    }
                    // Logica.GetImpuestos receives the id-0 filter, loadAll and the identity.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetImpuestos(new CyteLin.Objects.Impuesto { id_impu = 0 }, loadAll, CDUsrSesion));
                }
                else
                {
                    // The L.LBL session message is thrown when a gate fails.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetImpuestos.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Errors while storing the database record are ignored.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Inserts or updates a tax. The id and two flags fall back, while the percentage, nivel
        /// and Eliminado must parse.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string PutImpuestos(string id_impu, string desc_impu, string porc_impu, string afecta_cange, string nivel, string apli_sup,
        string Eliminado, string U, string N, string D, string I, string LangCode)
        {
            // A failing strict parse leaves through this try's catch without saving.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates must pass.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // A fresh Impuesto filled field by field.
                    CyteLin.Objects.Impuesto CDImpu = new CyteLin.Objects.Impuesto();

                    try
                    {
                        // An unparsable id_impu becomes 0.
                        CDImpu.id_impu = int.Parse(id_impu);
                    }
                    catch
                    {
                        CDImpu.id_impu = 0;
                    }
                    try
                    {
                        // afecta_cange is true only for the value 1; failures give false.
                        CDImpu.afecta_cange = (int.Parse(afecta_cange) == 1 ? true : false);
                    }
                    catch
                    {
                        CDImpu.afecta_cange = false;
                    }
                    try
                    {
                        // apli_sup follows the same 1-only rule with a false fallback.
                        CDImpu.apli_sup = (int.Parse(apli_sup) == 1 ? true : false);
                    }
                    catch
                    {
                        CDImpu.apli_sup = false;
                    }

                    // desc_impu is copied as received.
                    CDImpu.desc_impu = desc_impu;
                    // porc_impu is parsed with the current thread culture, with no fallback;
                    // unreadable text throws.
                    CDImpu.porc_impu = decimal.Parse(porc_impu);
                    // nivel must parse as an integer.
                    CDImpu.nivel = int.Parse(nivel);
                    // eliminado is true only when Eliminado parses to 1, and non-numeric text
                    // throws.
                    CDImpu.eliminado = (int.Parse(Eliminado) == 1 ? true : false);

                    int result = -1;
                    // Logica.PutImpuestos receives the Impuesto and the identity.
                    result = CyteLin.Business.Logica.PutImpuestos(CDImpu, CDUsrSesion);
                    // -2147483647 maps to the not-authorized text; any other result maps to its
                    // digits.
                    return (result != -2147483647 ?
                        result.ToString() :
                        L.ERR("LblGENUserNotAuthorized"));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds PutImpuestos.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database logging failures are swallowed.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Lists modules as jqGrid JSON. The Modulo filter has id_modulo 0, and loadAll comes from
        /// Eliminado.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetModulos(string Eliminado, string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // All steps run inside this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Configuration first, then the session.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // Non-zero numeric Eliminado sets loadAll; unparsable text keeps it false.
                    bool loadAll = false;
                    try
                    {
                        if (int.Parse(Eliminado) == 0)
                        {
                            loadAll = false;
                        }
                        else
                        {
                            loadAll = true;
                        }
                    }
                    catch
                    {

                    }
                    // Logica.GetModulos receives the id-0 filter, loadAll and the identity.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetModulos(new CyteLin.Objects.Modulo { id_modulo = 0 }, loadAll, CDUsrSesion));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetModulos.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // A failure of the database log is ignored.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Inserts or updates a module. The id falls back to 0, the three strings are copied, and
        /// activo is read as a boolean literal.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string PutModulos(string id_modulo, string desc_modulo, string conexion, string base_datos, string activo,
        string Eliminado, string U, string N, string D, string I, string LangCode)
        {
            // A bad activo throws inside this try and ends in the error reply.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates are required before the write.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // A new Modulo filled below.
                    CyteLin.Objects.Modulo CDModulo = new CyteLin.Objects.Modulo();

                    try
                    {
                        // An unparsable id_modulo becomes 0.
                        CDModulo.id_modulo = int.Parse(id_modulo);
                    }
                    catch
                    {
                        CDModulo.id_modulo = 0;
                    }
                    // Description, connection and database names are copied as received.
                    CDModulo.desc_modulo = desc_modulo;
                    CDModulo.conexion = conexion;
                    CDModulo.base_datos = base_datos;
                    // activo uses bool.Parse rather than the 0/1 rule of the other operations. It
                    // accepts True or False in any letter case, with surrounding whitespace; "1",
                    // "0" or null throw.
                    CDModulo.activo = bool.Parse(activo);

                    int result = -1;
                    // Logica.PutModulos receives the Modulo and the identity.
                    result = CyteLin.Business.Logica.PutModulos(CDModulo, CDUsrSesion);
                    // -2147483647 gives the not-authorized text; any other value gives digits.
                    return (result != -2147483647 ?
                        result.ToString() :
                        L.ERR("LblGENUserNotAuthorized"));

                }
                else
                {
                    // A failed gate throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds PutModulos.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database log write errors are discarded.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Lists applications as jqGrid JSON. The query value named Eliminado is parsed and used as
        /// id_app on the Aplicacion filter, and loadAll is fixed at false.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetAplicaciones(string Eliminado, string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // Decryption, the gates and the strict parse run in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates must pass.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // loadAll stays false for every request here; it is not derived from any query
                    // value.
                    bool loadAll = false;

                    // int.Parse on Eliminado has no fallback, so non-numeric text throws and ends
                    // in the error paragraph instead of becoming 0.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetAplicaciones(new CyteLin.Objects.Aplicacion { id_app = int.Parse(Eliminado) }, loadAll, CDUsrSesion));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetAplicaciones.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database logging failures are swallowed.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Inserts or updates an application. id_app falls back to 0, id_modulo must parse, and
        /// desc_app is copied.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string PutAplicaciones(string id_app, string id_modulo, string desc_app, string U, string N, string D, string I, string LangCode)
        {
            // A non-numeric id_modulo throws inside this try and no save happens.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates guard the write.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // A fresh Aplicacion filled below.
                    CyteLin.Objects.Aplicacion CDApp = new CyteLin.Objects.Aplicacion();

                    try
                    {
                        // An unparsable id_app becomes 0.
                        CDApp.id_app = int.Parse(id_app);
                    }
                    catch
                    {
                        CDApp.id_app = 0;
                    }
                    // id_modulo has no fallback; null or text throws.
                    CDApp.id_modulo = int.Parse(id_modulo);
                    CDApp.desc_app = desc_app;

                    int result = -1;
                    // Logica.PutAplicaciones receives the object and the identity.
                    result = CyteLin.Business.Logica.PutAplicaciones(CDApp, CDUsrSesion);
                    // -2147483647 maps to the not-authorized text; any other value maps to digits.
                    return (result != -2147483647 ?
                        result.ToString() :
                        L.ERR("LblGENUserNotAuthorized"));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds PutAplicaciones.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // A failure of the database record is ignored.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Returns application choices as jqGrid JSON. Id is passed to
        /// HTMLSelects.Get_AplicacionesCombo_JQ as the raw string, without parsing here.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetSelectAplicaciones(string Id, string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // Decryption and the gates run in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates are required.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // This uses DataTableToJQGridJSON rather than the combo serialiser used by the
                    // two Bases combo operations.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.HTMLSelects.Get_AplicacionesCombo_JQ(Id));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetSelectAplicaciones.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database log errors are swallowed.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }


        /// <summary>
        /// Lists options as jqGrid JSON. As in GetAplicaciones, the Eliminado query value is parsed
        /// and used as id_opc on the Opcion filter, with loadAll fixed at false.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetOpciones(string Eliminado, string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // All steps run in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Configuration first, then the session.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {

                    // loadAll is always false here.
                    bool loadAll = false;
                    // Eliminado is parsed strictly into id_opc, so non-numeric text throws instead
                    // of falling back.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetOpciones(new CyteLin.Objects.Opcion { id_opc = int.Parse(Eliminado) }, loadAll, CDUsrSesion));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetOpciones.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database logging failures are ignored.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Inserts or updates an option. The id, both flags and id_parent fall back on bad input,
        /// id_app must parse, and desc_opc is copied.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string PutOpciones(string id_opc, string id_app, string desc_opc, string va_log_sheet,
        string id_parent, string historico, string Eliminado, string U, string N, string D, string I, string LangCode)
        {
            // A non-numeric id_app ends the request in the catch of this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates guard the write.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // A fresh Opcion filled field by field.
                    CyteLin.Objects.Opcion CDOpc = new CyteLin.Objects.Opcion();



                    try
                    {
                        // An unparsable id_opc becomes 0.
                        CDOpc.id_opc = int.Parse(id_opc);
                    }
                    catch
                    {
                        CDOpc.id_opc = 0;
                    }
                    try
                    {
                        // va_log_sheet is true only for the value 1; failures give false.
                        CDOpc.va_log_sheet = (int.Parse(va_log_sheet) == 1 ? true : false);
                    }
                    catch
                    {
                        CDOpc.va_log_sheet = false;
                    }
                    try
                    {
                        // historico follows the same 1-only rule.
                        CDOpc.historico = (int.Parse(historico) == 1 ? true : false);
                    }
                    catch
                    {
                        CDOpc.historico = false;
                    }
                    try
                    {
                        // id_parent keeps any parsed integer and falls back to 0 on bad input.
                        CDOpc.id_parent = int.Parse(id_parent);
                    }
                    catch
                    {
                        CDOpc.id_parent = 0;
                    }

                    // id_app has no fallback; text or null throws.
                    CDOpc.id_app = int.Parse(id_app);
                    CDOpc.desc_opc = desc_opc;

                    int result = -1;
                    // Logica.PutOpciones receives the Opcion and the identity.
                    result = CyteLin.Business.Logica.PutOpciones(CDOpc, CDUsrSesion);
                    // -2147483647 maps to the not-authorized text; other results are returned as
                    // digits.
                    return (result != -2147483647 ?
                        result.ToString() :
                        L.ERR("LblGENUserNotAuthorized"));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds PutOpciones.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // A failed database log write is swallowed.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Returns option choices as jqGrid JSON. Id goes unparsed to
        /// HTMLSelects.Get_OpcionesCombo_JQ.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetSelectOpciones(string Id, string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // Decryption and the gates run in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates are required.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // The table is serialised with DataTableToJQGridJSON.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.HTMLSelects.Get_OpcionesCombo_JQ(Id));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetSelectOpciones.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database logging is best-effort.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Returns the access rows for one option as jqGrid JSON. Opcion becomes id_opc on an
        /// Opcion, with 0 when it does not parse.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetAcceso(string Opcion, string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // All steps run in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates must pass.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // Only id_opc is set on this Opcion.
                    CyteLin.Objects.Opcion CDOpc = new CyteLin.Objects.Opcion();

                    try
                    {
                        // A missing or non-numeric Opcion becomes 0 instead of failing.
                        CDOpc.id_opc = int.Parse(Opcion);
                    }
                    catch
                    {
                        CDOpc.id_opc = 0;
                    }

                    // Logica.GetAcceso receives the Opcion and the identity.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetAcceso(CDOpc, CDUsrSesion));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetAcceso.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database log errors are ignored.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Lists links between data sources as jqGrid JSON. The Enlace filter has id_enla_datos 0,
        /// and loadAll comes from Eliminado.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetEnlace(string Eliminado, string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // Everything runs inside this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Configuration first, then the session.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // Non-zero numeric Eliminado sets loadAll; unparsable input keeps false.
                    bool loadAll = false;
                    try
                    {
                        if (int.Parse(Eliminado) == 0)
                        {
                            loadAll = false;
                        }
                        else
                        {
                            loadAll = true;
                        }
                    }
                    catch
                    {

                    }

                    // Logica.GetEnlace receives the id-0 filter, loadAll and the identity.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetEnlace(new CyteLin.Objects.Enlace { id_enla_datos = 0 }, loadAll, CDUsrSesion));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetEnlace.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // A database logging failure is discarded.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }



        /// <summary>
        /// Returns the link-base choices in jqGrid combo form from
        /// HTMLSelects.Get_BasesEnlaceCombo_JQ, formatted by DataTableToJQGridCombo.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string Get_BasesEnlaceCombo(string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // Decryption and the gates run in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates are required before the lookup.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // The combo serialiser is used here, as in Get_BasesFrontCombo.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridCombo(CyteLin.Business.HTMLSelects.Get_BasesEnlaceCombo_JQ());
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds Get_BasesEnlaceCombo.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database log errors are swallowed.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Inserts or updates a link. The id and eliminado fall back to 0, while both data-source
        /// ids must parse.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string PutEnlace(string id_enla_datos, string id_datos_origen, string id_datos_destino, string Eliminado, string U, string N, string D, string I, string LangCode)
        {
            // A non-numeric origin or destination id ends the request in this try's catch.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates guard the write.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // A fresh Enlace filled below.
                    CyteLin.Objects.Enlace CDEnla = new CyteLin.Objects.Enlace();

                    try
                    {
                        // An unparsable id_enla_datos becomes 0.
                        CDEnla.id_enla_datos = int.Parse(id_enla_datos);
                    }
                    catch
                    {
                        CDEnla.id_enla_datos = 0;
                    }
                    try
                    {
                        // eliminado keeps any parsed integer and falls back to 0.
                        CDEnla.eliminado = int.Parse(Eliminado);
                    }
                    catch
                    {
                        CDEnla.eliminado = 0;
                    }

                    // id_datos_origen and id_datos_destino have no fallback and throw on bad
                    // input.
                    CDEnla.id_datos_origen = int.Parse(id_datos_origen);
                    CDEnla.id_datos_destino = int.Parse(id_datos_destino);

                    int result = -1;
                    // Logica.PutEnlace receives the Enlace and the identity.
                    result = CyteLin.Business.Logica.PutEnlace(CDEnla, CDUsrSesion);
                    // -2147483647 maps to the not-authorized text; other values map to digits.
                    return (result != -2147483647 ?
                        result.ToString() :
                        L.ERR("LblGENUserNotAuthorized"));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds PutEnlace.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // A database log failure is ignored.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Parses its input exactly as PutEnlace does, but hands the Enlace to
        /// Logica.PutEnlace_Entre_Bases.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string PutEnlace_Entre_Bases(string id_enla_datos, string id_datos_origen, string id_datos_destino, string Eliminado, string U, string N, string D, string I, string LangCode)
        {
            // All parsing and the call run in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates are required.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // A new Enlace with the same field rules as PutEnlace.
                    CyteLin.Objects.Enlace CDEnla = new CyteLin.Objects.Enlace();

                    try
                    {
                        // An unparsable id_enla_datos becomes 0.
                        CDEnla.id_enla_datos = int.Parse(id_enla_datos);
                    }
                    catch
                    {
                        CDEnla.id_enla_datos = 0;
                    }
                    try
                    {
                        // An unparsable Eliminado gives 0.
                        CDEnla.eliminado = int.Parse(Eliminado);
                    }
                    catch
                    {
                        CDEnla.eliminado = 0;
                    }

                    // Both data-source ids must parse; there is no fallback.
                    CDEnla.id_datos_origen = int.Parse(id_datos_origen);
                    CDEnla.id_datos_destino = int.Parse(id_datos_destino);

                    int result = -1;
                    // Logica.PutEnlace_Entre_Bases receives the Enlace and the identity.
                    result = CyteLin.Business.Logica.PutEnlace_Entre_Bases(CDEnla, CDUsrSesion);

                    // -2147483647 maps to the not-authorized text; anything else maps to digits.
                    return (result != -2147483647 ?
                        result.ToString() :
                        L.ERR("LblGENUserNotAuthorized"));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds PutEnlace_Entre_Bases.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database logging errors are swallowed.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }


        /// <summary>
        /// Lists service servers as jqGrid JSON. The ServidorServicio filter has id_server 0, and
        /// loadAll comes from Eliminado.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetServidorServicio(string Eliminado, string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // Everything runs in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Configuration first, then the session.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // Non-zero numeric Eliminado sets loadAll; unparsable text keeps it false.
                    bool loadAll = false;
                    try
                    {
                        if (int.Parse(Eliminado) == 0)
                        {
                            loadAll = false;
                        }
                        else
                        {
                            loadAll = true;
                        }
                    }
                    catch
                    {

                    }

                    // Logica.GetServidorServicio receives the id-0 filter, loadAll and the
                    // identity.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetServidorServicio(new CyteLin.Objects.ServidorServicio { id_server = 0 }, loadAll, CDUsrSesion));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetServidorServicio.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // A failed database log is discarded.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Inserts or updates a service server. The id and eliminado fall back to 0, while
        /// id_terminal and remoteport must parse.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string PutServidorServicio(string id_server, string id_terminal, string descripcion, string remoteport, string Eliminado, string U, string N, string D, string I, string LangCode)
        {
            // A non-numeric terminal id or port ends the request in this try's catch.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates guard the write.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // A fresh ServidorServicio filled below.
                    CyteLin.Objects.ServidorServicio CDServServ = new CyteLin.Objects.ServidorServicio();

                    try
                    {
                        // An unparsable id_server becomes 0.
                        CDServServ.id_server = int.Parse(id_server);
                    }
                    catch
                    {
                        CDServServ.id_server = 0;
                    }
                    try
                    {
                        // An unparsable Eliminado gives 0.
                        CDServServ.eliminado = int.Parse(Eliminado);
                    }
                    catch
                    {
                        CDServServ.eliminado = 0;
                    }

                    // id_terminal has no fallback.
                    CDServServ.id_terminal = int.Parse(id_terminal);
                    CDServServ.descripcion = descripcion;
                    // remoteport is parsed as a plain int, with no range check here.
                    CDServServ.remoteport = int.Parse(remoteport);

                    int result = -1;
                    // Logica.PutServidorServicio receives the object and the identity.
                    result = CyteLin.Business.Logica.PutServidorServicio(CDServServ, CDUsrSesion);
                    // -2147483647 gives the not-authorized text; other values give digits.
                    return (result != -2147483647 ?
                        result.ToString() :
                        L.ERR("LblGENUserNotAuthorized"));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds PutServidorServicio.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database log write errors are ignored.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }


        /// <summary>
        /// Lists servers as jqGrid JSON. Logica.GetServidor receives a Servicio with id_server 0
        /// and a literal false, whatever Eliminado holds.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetServidor(string Eliminado, string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // All steps run in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates are required.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // The false argument is fixed here, unlike the lists that derive loadAll from
                    // Eliminado.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetServidor(new CyteLin.Objects.Servicio { id_server = 0 }, false, CDUsrSesion));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetServidor.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database logging is best-effort.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }


        /// <summary>
        /// Lists services for a server and a data source as jqGrid JSON. Both ids are parsed with
        /// silent fallback, and Logica.GetServicios receives a literal false.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetServicios(string Server, string Datos, string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // Everything runs in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Configuration first, then the session.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // A fresh Servicio; fields not set below keep whatever values it is created
                    // with.
                    CyteLin.Objects.Servicio CDQ = new CyteLin.Objects.Servicio();

                    try
                    {
                        // When Server does not parse, the empty catch leaves id_server as the new
                        // Servicio holds it rather than assigning an explicit value.
                        CDQ.id_server = int.Parse(Server);
                    }
                    catch
                    {

                    }
                    try
                    {
                        // Same silent fallback for id_datos.
                        CDQ.id_datos = int.Parse(Datos);
                    }
                    catch
                    {

                    }

                    // Logica.GetServicios receives the Servicio, false and the identity.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetServicios(CDQ, false, CDUsrSesion));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetServicios.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Errors from the database log are swallowed.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Saves one service setting. Three ids are parsed with silent fallback, and the Auto and
        /// Manual flags are true only for the value 1.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string PutServicios(string Server, string Datos, string Serv, string Auto, string Manual, string U, string N, string D, string I, string LangCode)
        {
            // All parsing and the save run in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates guard the write.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // A fresh Servicio; any id that fails to parse below keeps the value it is
                    // created with.
                    CyteLin.Objects.Servicio CDServicio = new CyteLin.Objects.Servicio();



                    try
                    {
                        // An unparsable Server leaves id_server untouched.
                        CDServicio.id_server = int.Parse(Server);
                    }
                    catch
                    {

                    }
                    try
                    {
                        // An unparsable Datos leaves id_datos untouched.
                        CDServicio.id_datos = int.Parse(Datos);
                    }
                    catch
                    {

                    }
                    try
                    {
                        // An unparsable Serv leaves id_serv untouched.
                        CDServicio.id_serv = int.Parse(Serv);
                    }
                    catch
                    {

                    }
                    try
                    {
                        // automatico is true only for the value 1; parse failures give false.
                        CDServicio.automatico = (int.Parse(Auto) == 1 ? true : false);
                    }
                    catch
                    {
                        CDServicio.automatico = false;
                    }
                    try
                    {
                        // manual follows the same rule.
                        CDServicio.manual = (int.Parse(Manual) == 1 ? true : false);
                    }
                    catch
                    {
                        CDServicio.manual = false;
                    }

                    int result = -1;
                    // Logica.PutServicios receives the Servicio and the identity.
                    result = CyteLin.Business.Logica.PutServicios(CDServicio, CDUsrSesion);
                    // -2147483647 maps to the not-authorized text; other values map to digits.
                    return (result != -2147483647 ?
                        result.ToString() :
                        L.ERR("LblGENUserNotAuthorized"));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds PutServicios.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database logging failures are ignored.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }


        /// <summary>
        /// Lists users as jqGrid JSON. Four query values become boolean flags and Pagina becomes
        /// the page number, all with silent fallback, and Logica.GetUsuario receives them with an
        /// id-0 Usuario filter.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetUsuario(string Usuario, string Activo, string Clave, string Vence, string Pagina,
        string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // Everything runs in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates are required.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // Every flag starts false and page starts at 0; each keeps that value when its
                    // input does not parse.
                    bool loadAll = false;
                    bool sortdesc_active = false;
                    bool sortdesc_password = false;
                    bool sortdesc_vence = false;
                    int page = 0;



                    try
                    {
                        // Usuario sets loadAll: any numeric value other than 0 gives true, so "1"
                        // and "5" both give true, while "0" or text give false.
                        loadAll = (int.Parse(Usuario) == 0 ? false : true);
                    }
                    catch
                    {

                    }
                    try
                    {
                        // Activo sets sortdesc_active by the same non-zero rule.
                        sortdesc_active = (int.Parse(Activo) == 0 ? false : true);
                    }
                    catch
                    {

                    }
                    try
                    {
                        // Clave sets sortdesc_password by the same non-zero rule.
                        sortdesc_password = (int.Parse(Clave) == 0 ? false : true);
                    }
                    catch
                    {

                    }
                    try
                    {
                        // Vence sets sortdesc_vence by the same non-zero rule.
                        sortdesc_vence = (int.Parse(Vence) == 0 ? false : true);
                    }
                    catch
                    {

                    }
                    try
                    {
                        // Pagina keeps any parsed integer, negatives included; unparsable text
                        // leaves 0.
                        page = int.Parse(Pagina);
                    }
                    catch
                    {

                    }

                    // The filter always has id_oper 0. The three flags and the page are passed in
                    // the order active, password, due, page.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetUsuario(new CyteLin.Objects.Usuario { id_oper = 0 }, loadAll, sortdesc_active, sortdesc_password, sortdesc_vence, page, CDUsrSesion));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetUsuario.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // The database log write is wrapped so its errors are discarded.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Inserts or updates a user. Numeric, flag and date fields all fall back on bad input, and
        /// the password and layout strings are copied verbatim. The integer result comes back as
        /// text.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string PutUsuario(string id_oper, string nombre, string descripcion, string password, string fecha_creac, string fecha_clave,
        string dias_clave, string activo, string cambio_clave, string layout, string admin, string layout_acc, string layout_pos, string layout_inv,
        string layout_fa, string layout_pr, string clave_tarj, string Eliminado, string U, string N, string D, string I, string LangCode)
        {
            // Almost every parse has a local fallback, so within this try mainly token decryption
            // or the save itself can fail.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates guard the write.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // A fresh Usuario filled field by field.
                    CyteLin.Objects.Usuario CDUsuario = new CyteLin.Objects.Usuario();
                    try
                    {
                        // An unparsable id_oper becomes 0.
                        CDUsuario.id_oper = int.Parse(id_oper);
                    }
                    catch
                    {
                        CDUsuario.id_oper = 0;
                    }
                    try
                    {
                        // eliminado keeps any parsed integer, with a fallback of 0.
                        CDUsuario.eliminado = int.Parse(Eliminado);
                    }
                    catch
                    {
                        CDUsuario.eliminado = 0;
                    }
                    try
                    {
                        // activo is true only for the value 1.
                        CDUsuario.activo = (int.Parse(activo) == 1 ? true : false);
                    }
                    catch
                    {
                        CDUsuario.activo = false;
                    }
                    try
                    {
                        // cambio_clave is true only for the value 1.
                        CDUsuario.cambio_clave = (int.Parse(cambio_clave) == 1 ? true : false);
                    }
                    catch
                    {
                        CDUsuario.cambio_clave = false;
                    }
                    try
                    {
                        // admin is true only for the value 1; any parse failure gives false.
                        CDUsuario.admin = (int.Parse(admin) == 1 ? true : false);
                    }
                    catch
                    {
                        CDUsuario.admin = false;
                    }
                    try
                    {
                        // fecha_creac is parsed with the current thread culture; on failure it
                        // becomes the server's current time.
                        CDUsuario.fecha_creac = DateTime.Parse(fecha_creac);
                    }
                    catch
                    {
                        CDUsuario.fecha_creac = DateTime.Now;
                    }
                    try
                    {
                        // fecha_clave uses the same parse and the same current-time fallback.
                        CDUsuario.fecha_clave = DateTime.Parse(fecha_clave);
                    }
                    catch
                    {
                        CDUsuario.fecha_clave = DateTime.Now;
                    }
                    try
                    {
                        // dias_clave keeps any parsed integer; unparsable text gives 0.
                        CDUsuario.dias_clave = int.Parse(dias_clave);
                    }
                    catch
                    {
                        CDUsuario.dias_clave = 0;
                    }

                    // The remaining strings are copied verbatim, with no validation here; a
                    // missing query value arrives as null.
                    CDUsuario.nombre = nombre;
                    CDUsuario.descripcion = descripcion;
                    CDUsuario.password = password;
                    CDUsuario.layout = layout;
                    CDUsuario.layout_acc = layout_acc;
                    CDUsuario.layout_pos = layout_pos;
                    CDUsuario.layout_inv = layout_inv;
                    CDUsuario.layout_fa = layout_fa;
                    CDUsuario.layout_pr = layout_pr;
                    CDUsuario.clave_tarj = clave_tarj;

                    int result = -1;
                    // Logica.PutUsuario receives the Usuario and the identity.
                    result = CyteLin.Business.Logica.PutUsuario(CDUsuario, CDUsrSesion);

                    // -2147483647 maps to the not-authorized text; other values map to digits.
                    return (result != -2147483647 ?
                        result.ToString() :
                        L.ERR("LblGENUserNotAuthorized"));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds PutUsuario.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // A database log failure is ignored.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Assigns a template to an operator. Both ids fall back to 0, and
        /// Logica.PutBtnPlantillaUsuario receives them as plain integers with the identity.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string PutBtnPlantillaUsuario(string Operador, string Plantilla, string U, string N, string D, string I, string LangCode)
        {
            // All steps run in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates must pass.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // Both ids start at 0 and keep it on bad input.
                    int oper = 0;
                    int IdPlantilla = 0;
                    try
                    {
                        // An unparsable Operador gives 0.
                        oper = int.Parse(Operador);
                    }
                    catch
                    {
                        oper = 0;
                    }

                    try
                    {
                        // An unparsable Plantilla gives 0.
                        IdPlantilla = int.Parse(Plantilla);
                    }
                    catch
                    {
                        IdPlantilla = 0;
                    }

                    int result = -1;
                    // The operator id comes first, then the template id.
                    result = CyteLin.Business.Logica.PutBtnPlantillaUsuario(oper, IdPlantilla, CDUsrSesion);

                    // -2147483647 maps to the not-authorized text; other values map to digits.
                    return (result != -2147483647 ?
                        result.ToString() :
                        L.ERR("LblGENUserNotAuthorized"));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds PutBtnPlantillaUsuario.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database logging errors are swallowed.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }


        /// <summary>
        /// Lists one user's data-source permissions as jqGrid JSON. ID_OPER is parsed with a 0
        /// fallback, and Logica.GetPermisosDatosUsuario receives a Dato with id_datos 0, a new
        /// Modulo, the operator id and the identity.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetPermisosDatosUsuario(string ID_OPER, string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // Everything runs in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Configuration first, then the session.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {


                    // oper stays 0 when ID_OPER does not parse.
                    int oper = 0;
                    try
                    {
                        oper = int.Parse(ID_OPER);
                    }
                    catch
                    {

                    }

                    // The Modulo is passed as created, with none of its fields set here.
                    CyteLin.Objects.Dato CDBasD = new CyteLin.Objects.Dato();
                    CyteLin.Objects.Modulo CDMd = new CyteLin.Objects.Modulo();

                    // id_datos 0 is set explicitly on the Dato before the call.
                    CDBasD.id_datos = 0;
                    // Argument order: Dato, Modulo, operator id, identity.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetPermisosDatosUsuario(CDBasD, CDMd, oper, CDUsrSesion));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetPermisosDatosUsuario.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // A failed database log is discarded.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Grants or changes one data-source permission for a user. The operator id falls back to
        /// 0, while Eliminado and id_dato must parse.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string PutPermisosDatosUsuario(string id_dato,
        string id_oper, string Eliminado, string U, string N, string D, string I, string LangCode)
        {
            // A strict parse failure ends in this try's catch before Logica is called.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates guard the write.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // Only id_datos is set on this Dato.
                    CyteLin.Objects.Dato CDBasD = new CyteLin.Objects.Dato();

                    int oper = 0;
                    int eliminado = 0;

                    try
                    {
                        // An unparsable id_oper leaves oper at 0.
                        oper = int.Parse(id_oper);
                    }
                    catch
                    {

                    }
                    // Eliminado and id_dato have no fallback and throw on bad input.
                    eliminado = int.Parse(Eliminado);
                    CDBasD.id_datos = int.Parse(id_dato);

                    int result = -1;
                    // Arguments: Dato, operator id, eliminado value, identity.
                    result = CyteLin.Business.Logica.PutPermisosDatosUsuario(CDBasD, oper, eliminado, CDUsrSesion);

                    // -2147483647 maps to the not-authorized text; other values map to digits.
                    return (result != -2147483647 ?
                        result.ToString() :
                        L.ERR("LblGENUserNotAuthorized"));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds PutPermisosDatosUsuario.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database logging is best-effort.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }


        /// <summary>
        /// Lists a user's option permissions as jqGrid JSON. Opcion, Id and Operador are parsed
        /// with 0 fallbacks, and filterall is fixed at false.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetPermisosOpcionesUsuario(string Opcion, string Id, string Operador, string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // All steps run in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates are required.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // All three ids start at 0 and keep it on bad input; filterall is never
                    // changed.
                    int oper = 0;
                    int op = 0;
                    int t = 0;
                    bool filterall = false;
                    try
                    {
                        // Operador goes into oper.
                        oper = int.Parse(Operador);
                    }
                    catch
                    {

                    }
                    try
                    {
                        // Opcion goes into op.
                        op = int.Parse(Opcion);
                    }
                    catch
                    {

                    }
                    try
                    {
                        // Id goes into t.
                        t = int.Parse(Id);
                    }
                    catch
                    {

                    }

                    // The call order is t, op, oper, so it receives Id, Opcion, Operador, which
                    // differs from the order of this method's own parameters.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetPermisosOpcionesUsuario(t, op, oper, filterall, CDUsrSesion));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetPermisosOpcionesUsuario.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database log errors are swallowed.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }


        /// <summary>
        /// Changes one option permission for a user. The three ids fall back to 0, while Eliminado
        /// must parse. The call order matches GetPermisosOpcionesUsuario, with the eliminado value
        /// added.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string PutPermisosOpcionesUsuario(string Opcion, string Id, string Operador, string Eliminado, string U, string N, string D, string I, string LangCode)
        {
            // A non-numeric Eliminado ends in this try's catch before the save.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates guard the write.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // All ids start at 0.
                    int oper = 0;
                    int op = 0;
                    int t = 0;
                    int elimina = 0;

                    try
                    {
                        // Operador goes into oper, or stays 0.
                        oper = int.Parse(Operador);
                    }
                    catch
                    {

                    }
                    try
                    {
                        // Opcion goes into op, or stays 0.
                        op = int.Parse(Opcion);
                    }
                    catch
                    {

                    }
                    try
                    {
                        // Id goes into t, or stays 0.
                        t = int.Parse(Id);
                    }
                    catch
                    {

                    }

                    // Eliminado has no fallback.
                    elimina = int.Parse(Eliminado);
                    int result = -1;
                    // Arguments: Id, Opcion, Operador, eliminado value, identity.
                    result = CyteLin.Business.Logica.PutPermisosOpcionesUsuario(t, op, oper, elimina, CDUsrSesion);

                    // -2147483647 maps to the not-authorized text; other values map to digits.
                    return (result != -2147483647 ?
                        result.ToString() :
                        L.ERR("LblGENUserNotAuthorized"));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds PutPermisosOpcionesUsuario.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database logging failures are ignored.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Lists templates as jqGrid JSON. The Plantilla filter has id_tip_oper 0, and loadAll
        /// comes from Eliminado.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetPlantillas(string Eliminado, string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // Everything runs in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Configuration first, then the session.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // Non-zero numeric Eliminado sets loadAll; unparsable text keeps it false.
                    bool loadAll = false;
                    try
                    {
                        if (int.Parse(Eliminado) == 0)
                        {
                            loadAll = false;
                        }
                        else
                        {
                            loadAll = true;
                        }
                    }
                    catch
                    {

                    }
                    // Logica.GetPlantillas receives the id-0 filter, loadAll and the identity.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetPlantillas(new CyteLin.Objects.Plantilla { id_tip_oper = 0 }, loadAll, CDUsrSesion));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetPlantillas.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // A database log failure is swallowed.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Inserts or updates a template. The id falls back to 0, nombre and descripcion are
        /// copied, and Eliminado must parse.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string PutPlantillas(string id_tip_oper, string nombre, string descripcion, string Eliminado, string U, string N, string D, string I, string LangCode)
        {
            // A non-numeric Eliminado ends in this try's catch before the save.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates guard the write.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // The braces that follow are a plain statement block, not an object
                    // initializer. Its assignments run in order on CDPlantilla, and the trailing
                    // semicolon is an empty statement.
                    CyteLin.Objects.Plantilla CDPlantilla = new CyteLin.Objects.Plantilla();
                    {
                        try
                        {
                            // An unparsable id_tip_oper becomes 0.
                            CDPlantilla.id_tip_oper = int.Parse(id_tip_oper);
                        }
                        catch
                        {
                            CDPlantilla.id_tip_oper = 0;
                        }

                        CDPlantilla.nombre = nombre;
                        CDPlantilla.descripcion = descripcion;
                        // eliminado keeps the parsed integer; text throws.
                        CDPlantilla.eliminado = int.Parse(Eliminado);
                    };
                    int result = -1;
                    // Logica.PutPlantillas receives the Plantilla and the identity.
                    result = CyteLin.Business.Logica.PutPlantillas(CDPlantilla, CDUsrSesion);

                    // -2147483647 maps to the not-authorized text; other values map to digits.
                    return (result != -2147483647 ?
                        result.ToString() :
                        L.ERR("LblGENUserNotAuthorized"));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds PutPlantillas.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database logging is best-effort.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Lists a template's data-source permissions as jqGrid JSON. ID_OPER is parsed with a 0
        /// fallback and passed alone with the identity.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetPermisosDatosPlantilla(string ID_OPER, string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // All steps run in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates are required.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {

                    // oper stays 0 when ID_OPER does not parse.
                    int oper = 0;
                    try
                    {
                        oper = int.Parse(ID_OPER);
                    }
                    catch
                    {

                    }

                    // Logica.GetPermisosDatosPlantilla receives only the id and the identity,
                    // unlike the user variant, which also takes a Dato and a Modulo.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetPermisosDatosPlantilla(oper, CDUsrSesion));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetPermisosDatosPlantilla.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database log errors are swallowed.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Template counterpart of PutPermisosDatosUsuario, with the same parsing rules: id_oper
        /// falls back to 0, while Eliminado and id_dato must parse.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string PutPermisosDatosPlantilla(string id_dato, string id_oper, string Eliminado, string U, string N, string D, string I, string LangCode)
        {
            // A strict parse failure ends in this try's catch.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates guard the write.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // Only id_datos is set on this Dato.
                    CyteLin.Objects.Dato CDBasD = new CyteLin.Objects.Dato();

                    int oper = 0;
                    int eliminado = 0;

                    try
                    {
                        // An unparsable id_oper leaves oper at 0.
                        oper = int.Parse(id_oper);
                    }
                    catch
                    {

                    }
                    // Eliminado and id_dato throw on bad input.
                    eliminado = int.Parse(Eliminado);
                    CDBasD.id_datos = int.Parse(id_dato);

                    int result = -1;
                    // Arguments: Dato, id, eliminado value, identity.
                    result = CyteLin.Business.Logica.PutPermisosDatosPlantilla(CDBasD, oper, eliminado, CDUsrSesion);
                    // -2147483647 maps to the not-authorized text; other values map to digits.
                    return (result != -2147483647 ?
                        result.ToString() :
                        L.ERR("LblGENUserNotAuthorized"));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds PutPermisosDatosPlantilla.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);
                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // A database log failure is discarded.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }


        /// <summary>
        /// Template counterpart of GetPermisosOpcionesUsuario: the same three parses with 0
        /// fallbacks, filterall fixed at false, and the same argument order.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetPermisosOpcionesPlantilla(string Opcion, string Id, string Operador, string Dominio, string U, string N, string D, string I, string LangCode)
        {
            // Everything runs in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates are required.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // All ids start at 0; filterall stays false.
                    int oper = 0;
                    int op = 0;
                    int t = 0;
                    bool filterall = false;
                    try
                    {
                        // Operador goes into oper.
                        oper = int.Parse(Operador);
                    }
                    catch
                    {

                    }
                    try
                    {
                        // Opcion goes into op.
                        op = int.Parse(Opcion);
                    }
                    catch
                    {

                    }
                    try
                    {
                        // Id goes into t.
                        t = int.Parse(Id);
                    }
                    catch
                    {

                    }

                    // The call order is Id, Opcion, Operador, filterall, identity.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetPermisosOpcionesPlantilla(t, op, oper, filterall, CDUsrSesion));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetPermisosOpcionesPlantilla.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database logging errors are ignored.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Template counterpart of PutPermisosOpcionesUsuario: three ids fall back to 0, while
        /// Eliminado must parse.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string PutPermisosOpcionesPlantilla(string Opcion, string Id, string Operador, string Eliminado, string U, string N, string D, string I, string LangCode)
        {
            // A non-numeric Eliminado ends in this try's catch.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates guard the write.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // All ids start at 0.
                    int oper = 0;
                    int op = 0;
                    int t = 0;
                    int elimina = 0;

                    try
                    {
                        // Operador goes into oper, or stays 0.
                        oper = int.Parse(Operador);
                    }
                    catch
                    {

                    }
                    try
                    {
                        // Opcion goes into op, or stays 0.
                        op = int.Parse(Opcion);
                    }
                    catch
                    {

                    }
                    try
                    {
                        // Id goes into t, or stays 0.
                        t = int.Parse(Id);
                    }
                    catch
                    {

                    }

                    // Eliminado has no fallback.
                    elimina = int.Parse(Eliminado);
                    int result = -1;
                    // Arguments: Id, Opcion, Operador, eliminado value, identity.
                    result = CyteLin.Business.Logica.PutPermisosOpcionesPlantilla(t, op, oper, elimina, CDUsrSesion);

                    // -2147483647 maps to the not-authorized text; other values map to digits.
                    return (result != -2147483647 ?
                        result.ToString() :
                        L.ERR("LblGENUserNotAuthorized"));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds PutPermisosOpcionesPlantilla.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // A database log failure is swallowed.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Lists the caller's printers as jqGrid JSON. After serialisation, fifteen fixed keys in
        /// the JSON text are swapped for values from L.LBL, L.REP or L.TIT.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string GetImpresoras(string U, string N, string D, string I, string LangCode)
        {
            // All steps run in this try.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Configuration first, then the session.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // Each Replace is ordinal, case-sensitive and global over the whole JSON
                    // string, so a key that also appears inside a data value is replaced there as
                    // well. Keys starting LblGEN and LblFDK use L.LBL, the LblREP keys use L.REP,
                    // and the bare words such as Notas or Reservas use L.TIT.
                    return CyteLin.Globals.jqGridGenie.DataTableToJQGridJSON(CyteLin.Business.Logica.GetImpresoras(CDUsrSesion))
                        .Replace("LblGENFactura", L.LBL("LblGENFactura"))
                        .Replace("LblGENRecibo", L.LBL("LblGENRecibo"))
                        .Replace("LblGENCheque", L.LBL("LblGENCheque"))
                        .Replace("LblREPPreimpresionFolio", L.REP("LblREPPreimpresionFolio"))
                        .Replace("LblFDKPCIERFacturasEmpresas", L.LBL("LblFDKPCIERFacturasEmpresas"))
                        .Replace("LblFDKProforma", L.LBL("LblFDKProforma"))
                        .Replace("LblREPDepAdelEF", L.REP("LblREPDepAdelEF"))
                        .Replace("LblREPDepAdelTarj", L.REP("LblREPDepAdelTarj"))
                        .Replace("OFCanje", L.TIT("OFCanje"))
                        .Replace("Prepagos", L.TIT("Prepagos"))
                        .Replace("Notas", L.TIT("Notas"))
                        .Replace("Reservas", L.TIT("Reservas"))
                        .Replace("RoomingList", L.TIT("RoomingList"))
                        .Replace("TarjetaRegistro", L.TIT("TarjetaRegistro"))
                        .Replace("LblGENDocumentos", L.LBL("LblGENDocumentos"));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds GetImpresoras.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // Database logging is best-effort.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }

        /// <summary>
        /// Inserts or updates a printer entry. id_repo falls back to 0, while tipo_impresora,
        /// id_papel and Eliminado must parse; descripcion is copied.
        /// </summary>
        [OperationContract]
        [WebGet]
        public string PutImpresoras(string id_repo, string descripcion, string tipo_impresora, string id_papel, string Eliminado,
        string U, string N, string D, string I, string LangCode)
        {
            // A strict parse failure ends in this try's catch before the save.
            try
            {
                //int idoper, string login, int idterm, string instancia
                var CDUsrSesion = new Objects.Identidad(
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(U)),
                            CyteLin.Globals.Enigma.Desencriptar(N),
                            int.Parse(CyteLin.Globals.Enigma.Desencriptar(D)),
                            CyteLin.Globals.Enigma.Desencriptar(I));
                // Both gates guard the write.
                if (CyteLin.Business.Seguridad.CargarConfiguracionManagement() == (int)CyteLin.Business.Seguridad.ESTADOS.SEGURIDAD_LIBERADA
                    && CyteLin.Business.Seguridad.VerificarSesion(U, N, (int)CyteLin.Globals.Constantes.TIPOLOGIN.LOGINTER, D, I))
                {
                    // A fresh Impresora filled below.
                    CyteLin.Objects.Impresora CDRepo = new CyteLin.Objects.Impresora();

                    try
                    {
                        // An unparsable id_repo becomes 0.
                        CDRepo.id_repo = int.Parse(id_repo);
                    }
                    catch
                    {
                        CDRepo.id_repo = 0;
                    }

                    // descripcion is copied as received.
                    CDRepo.descripcion = descripcion;
                    // tipo_impresora and id_papel have no fallback and throw on bad input.
                    CDRepo.tipo_impresora = int.Parse(tipo_impresora);
                    CDRepo.id_papel = int.Parse(id_papel);
                    // eliminado is true only when Eliminado parses to 1; text throws.
                    CDRepo.eliminado = (int.Parse(Eliminado) == 1 ? true : false);

                    int result = -1;
                    // Logica.PutImpresoras receives the Impresora and the identity.
                    result = CyteLin.Business.Logica.PutImpresoras(CDRepo, CDUsrSesion);

                    // -2147483647 maps to the not-authorized text; other values map to digits.
                    return (result != -2147483647 ?
                        result.ToString() :
                        L.ERR("LblGENUserNotAuthorized"));
                }
                else
                {
                    // Throws the L.LBL session message.
                    throw new Exception(L.LBL("LblGENWrongUserSession"));
                }
            }
            catch (Exception ex)
            {
                // MetodoError holds PutImpresoras.
                string MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = String.Format(CyteLin.Globals.MssgTrace.Trace_Message_Error, MetodoError, ex);

                CyteLin.Globals.LogGenie.ErrorLogSave(ex.Message, CyteLin.Globals.Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);
                // A failure of the database log write is ignored so the reply below is still
                // returned.
                try
                {
                    CyteLin.Globals.Excepcion errorLog = new Globals.Excepcion
                    {
                        EventID = 0,
                        Priority = CyteLin.Globals.Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = String.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = String.Empty,
                        Message = ex.ToString()
                    };

                    new CyteLin.Business.Logica().DataBaseLogError(errorLog);
                }
                catch
                {

                }

                // Common error paragraph: the LblGENWrongQuery label and the L.ERR text of the
                // message with square brackets removed.
                return "<p class=\"SevenMsgError\"><b>" + L.LBL("LblGENWrongQuery") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
            }
        }
        #endregion

        #endregion
    }
}
