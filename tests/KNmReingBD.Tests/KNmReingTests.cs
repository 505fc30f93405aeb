/*
 * Each test starts a fresh replacement server on a free loopback port and drives KNmReing against
 * it the way the COM client does. xUnit creates a new instance for every test, so the constructor
 * and Dispose bracket each test. The server keeps the user, the company and the deltas in one
 * service instance per session, so most tests call Login first. Server faults are expected to come
 * back as COMException carrying the fault's message.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmReingBD;
using Xunit;

namespace KNmReingBD.Tests
{
    /// <summary>
    /// Cada prueba abre el servidor de reemplazo en un puerto libre y usa KNmReing como lo hace el cliente COM.
    /// </summary>
    public class KNmReingTests : IDisposable
    {
        private int g_puerto;
        private ServiceHost g_host;
        private KNmReing g_servidor = new KNmReing();

        public KNmReingTests()
        {
            // Port 0 makes the operating system choose a free port, and the listener is stopped at
            // once so the host can bind that port.
            TcpListener lListener = new TcpListener(IPAddress.Loopback, 0);
            lListener.Start();
            g_puerto = ((IPEndPoint)lListener.LocalEndpoint).Port;
            lListener.Stop();
            g_host = KNmReingWCF.Program.Abrir(g_puerto);
            g_servidor.Set_Appserver("127.0.0.1", g_puerto.ToString());
        }

        /// <summary>
        /// The client is disposed first, then Abort shuts the host down without waiting for open
        /// sessions to end.
        /// </summary>
        public void Dispose()
        {
            g_servidor.Dispose();
            g_host.Abort();
        }

        private int Login(string pStUsuario, out object pDataOUT, out string pStError)
        {
            return g_servidor.ProgramLogin(new object[] { pStUsuario }, out pDataOUT, out pStError);
        }

        /// <summary>
        /// For tests that only need a session: it asserts that logging in as "ana" returns 0.
        /// </summary>
        private void Login()
        {
            object lDataOUT;
            string lStError;
            Assert.Equal(0, Login("ana", out lDataOUT, out lStError));
        }

        [Fact]
        public void ProgramLogin_DevuelveElUsuario_YRechazaElUsuarioVacio()
        {
            object lDataOUT;
            string lStError;
            // An empty first element counts as no user, so the result is 1 with "Usuario
            // requerido". The same session then logs in and gets the user echoed back.
            Assert.Equal(1, Login("", out lDataOUT, out lStError));
            Assert.Equal("Usuario requerido", lStError);
            Assert.Equal(0, Login("ana", out lDataOUT, out lStError));
            Assert.Equal(new object[] { "ana" }, (object[])lDataOUT);
            Assert.Equal("", lStError);
        }

        [Fact]
        public void EjecutarSQL_YProcesar_Empleado_RespondenConLaEmpresaAsignada()
        {
            Login();
            // The company is stored in the session and appended after the input, so "SELECT 1"
            // comes back as {"SELECT 1", "EMP01"}, and "1020" as {"1020", "EMP01"}. An empty first
            // element gives 1 with "Dato requerido".
            g_servidor.AsignaEmpresa(new object[] { "EMP01" });
            object lDataOUT;
            string lStError;
            Assert.Equal(0, g_servidor.EjecutarSQL(new object[] { "SELECT 1" }, out lDataOUT, out lStError));
            Assert.Equal(new object[] { "SELECT 1", "EMP01" }, (object[])lDataOUT);
            Assert.Equal(0, g_servidor.Procesar_Empleado(new object[] { "1020" }, out lDataOUT, out lStError));
            Assert.Equal(new object[] { "1020", "EMP01" }, (object[])lDataOUT);
            Assert.Equal(1, g_servidor.EjecutarSQL(new object[] { "" }, out lDataOUT, out lStError));
            Assert.Equal("Dato requerido", lStError);
            Assert.Equal(1, g_servidor.Procesar_Empleado(new object[] { "" }, out lDataOUT, out lStError));
            Assert.Equal("Dato requerido", lStError);
        }

        [Fact]
        public void Generic_GenerarRMT_Rutas_Fecha_YSalidas()
        {
            Login();
            object lDataOUT;
            // A DBNull argument is expected to reach the server as missing data and give 1.
            Assert.Equal(1, g_servidor.Generic(DBNull.Value, out lDataOUT));
            Assert.Equal(0, g_servidor.Generic(new object[] { "NM_EMPLE" }, out lDataOUT));
            // No company is assigned in this test, so the appended value is the session's initial
            // empty string.
            Assert.Equal(new object[] { "NM_EMPLE", "" }, (object[])lDataOUT);
            Assert.Equal(0, g_servidor.GenerarRMT(new object[] { "2026" }));
            g_servidor.BuscarPathProgramaArreglo(new object[] { "KNmReing", "KNmLiqui" }, "", "A", "ana", out lDataOUT);
            // Each program name comes back with ".exe" appended, in the same order.
            Assert.Equal(new object[] { "KNmReing.exe", "KNmLiqui.exe" }, (object[])lDataOUT);
            // Client and server run on the same machine, so the server date is checked within one
            // minute either side of the local clock.
            Assert.InRange(g_servidor.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            g_servidor.ActualizarSalidas("KNmReing");
            // An empty program code makes the server raise a fault, which is expected as a
            // COMException with that fault's message.
            Assert.Equal("Dato requerido", Assert.Throws<COMException>(() => g_servidor.ActualizarSalidas("")).Message);
        }

        [Fact]
        public void LlamadasMidas_LlevanYTraenLosDatosDelProveedor()
        {
            Login();
            int lErrores;
            int lRegistros;
            object lOwnerData = "od";
            object lParams = DBNull.Value;
            // Before any ApplyUpdates the provider has no stored delta, so GetRecords gives null
            // and 0 records.
            Assert.Null(g_servidor.AS_GetRecords("dspEmple", -1, out lRegistros, 0, null, ref lParams, ref lOwnerData));
            Assert.Equal(0, lRegistros);
            byte[] lDelta = { 1, 2, 3 };
            // The server stores the delta under "dspEmple" and returns null, which is expected to
            // reach the caller as DBNull.Value.
            Assert.Equal(DBNull.Value, g_servidor.AS_ApplyUpdates("dspEmple", lDelta, 0, out lErrores, ref lOwnerData));
            Assert.Equal(0, lErrores);
            lParams = new object[] { "p1" };
            // The stored bytes come back unchanged with RecsOut 1.
            Assert.Equal(lDelta, g_servidor.AS_GetRecords("dspEmple", -1, out lRegistros, 0, "", ref lParams, ref lOwnerData));
            Assert.Equal(1, lRegistros);
            // Provider names are the stored keys joined with commas; here there is one key.
            Assert.Equal("dspEmple", g_servidor.AS_GetProviderNames());
            Assert.Equal("a,b", g_servidor.AS_DataRequest("dspEmple", new object[] { "a", "b" }));
            // GetParams returns the OwnerData it was given ("od"), and RowRequest returns its row.
            Assert.Equal("od", g_servidor.AS_GetParams("dspEmple", ref lOwnerData));
            Assert.Equal("fila", g_servidor.AS_RowRequest("dspEmple", "fila", 1, ref lOwnerData));
            lParams = "p2";
            g_servidor.AS_Execute("dspEmple", "UPDATE NM_EMPLE", ref lParams, ref lOwnerData);
            // AS_Execute is expected to leave the ref Params as it was.
            Assert.Equal("p2", lParams);
        }

        [Fact]
        public void FallaDelServidor_LlegaComoCOMException()
        {
            object lDataOUT;
            string lStError;
            // With no login, the session check raises "Sesión no iniciada", which arrives as
            // COMException.
            COMException lError = Assert.Throws<COMException>(() => g_servidor.EjecutarSQL(new object[] { "SELECT 1" }, out lDataOUT, out lStError));
            Assert.Equal("Sesión no iniciada", lError.Message);
        }

        [Fact]
        public void ConexionPerdida_SeReabreYSeIniciaSesionDeNuevo()
        {
            Login();
            // Closing and reopening the host on the same port drops the session, so the new
            // service instance has no user and no deltas.
            g_host.Close();
            g_host = KNmReingWCF.Program.Abrir(g_puerto);
            int lRegistros;
            object lOwnerData = "";
            object lParams = "";
            // The new session has no delta stored, hence null. EjecutarSQL can only return 0 if
            // the client has logged in again on the new session.
            Assert.Null(g_servidor.AS_GetRecords("dspEmple", -1, out lRegistros, 0, "", ref lParams, ref lOwnerData));
            object lDataOUT;
            string lStError;
            Assert.Equal(0, g_servidor.EjecutarSQL(new object[] { "SELECT 1" }, out lDataOUT, out lStError));
        }

        [Fact]
        public void Dispose_CierraElCanal()
        {
            Login();
            g_servidor.Dispose();
            // After Dispose, a call is expected to fail with a COMException whose message starts
            // with the ObjectDisposedException type name.
            Assert.StartsWith("System.ObjectDisposedException", Assert.Throws<COMException>(() => g_servidor.BuscarFechaServidor()).Message);
        }
    }
}
