/*
 * Exposes a COM class that forwards every IKNmReing call, and the Midas.IAppServer AS_* provider
 * calls, to a WCF channel of type IKNmReingWCF. It adapts COM variants such as DBNull and loose
 * objects to the object arrays the service expects. Set_Appserver must run first, since it creates
 * the channel in com. ProgramLogin records its input so InicializaServer can rebuild the channel
 * and log in again. Some methods use this to retry once after a communication or timeout failure;
 * the others turn every exception into a COMException. Dispose closes or aborts the channel.
 */
using System;
using System.Runtime.InteropServices;
using KNmReingBD.ServiceReference;

namespace KNmReingBD
{
    [ComVisible(true)]
    [Guid("F72D1206-5DF0-436F-86A2-501D19EC7B99")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("KNmReingBD.KNmReing")]
    public class KNmReing : IKNmReing,  Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Channel proxy created by Set_Appserver and replaced on each reconnect. Until
        /// Set_Appserver runs it is null, so a forwarding call fails with a NullReferenceException
        /// inside its try, which the generic catch turns into a COMException.
        /// </summary>
        private IKNmReingWCF com = null;

        /// <summary>
        /// Input of the most recent ProgramLogin call. It is stored before the call is attempted,
        /// so InicializaServer can replay it when logging in again.
        /// </summary>
        private object g_data_in = null;
        /// <summary>
        /// Receive the output and error text of the replayed login. InicializaServer only reads
        /// g_Txterror, to build its exception message.
        /// </summary>
        private object g_data_out = null;
        private string g_Txterror = null;
        /// <summary>
        /// Host and port from the last Set_Appserver call, reused by InicializaServer to build a
        /// fresh channel.
        /// </summary>
        private string g_Servidor = null;
        private string g_Puerto = null;
        /// <summary>
        /// Spanish text telling the user that the idle time was exceeded and asking them to log in
        /// again. It is appended after the exception type name when a communication or timeout
        /// failure is reported instead of retried.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        public KNmReing() { }

        /// <summary>
        /// Reconnects by building a new channel from the stored host and port, then replaying the
        /// saved login. A return code of 1 is raised as a COMException carrying the server's error
        /// text. A login that itself hits a communication or timeout failure returns 0, so the
        /// caller goes on to retry its call.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_Servidor, g_Puerto );
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new COMException(g_Txterror);
        }

        /// <summary>
        /// Stores the address for later reconnects, then replaces com with a new channel for that
        /// host and port.
        /// </summary>
        public void Set_Appserver(string pStServidor, string pStPuerto)
        {
            g_Servidor = pStServidor;
            g_Puerto = pStPuerto;

            com = new KactusDiscovery.ServiceWrapper<IKNmReingWCF>(pStServidor, pStPuerto).Channel;
        }

        /// <summary>
        /// Forwards the update delta. A null result becomes DBNull.Value so COM callers receive a
        /// valid variant.
        /// </summary>
        public object AS_ApplyUpdates(System.String ProviderName, object Delta, System.Int32 MaxErrors, out System.Int32 ErrorCount, ref object OwnerData)
        {
            try
            {
                return com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData) ?? System.DBNull.Value;
            }
            catch (System.ServiceModel.FaultException fex)
            {
                throw new COMException(fex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // Communication and timeout failures both reconnect and retry once. The retry runs
                // inside the catch block, so an exception from it is not converted by the sibling
                // catches below.
                InicializaServer();
                return com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData) ?? System.DBNull.Value;
            }
            catch (System.TimeoutException)
            {
                InicializaServer();
                return com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData) ?? System.DBNull.Value;
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Adapts COM arguments before the call. A null CommandText becomes an empty string, a
        /// DBNull Params becomes an empty string, and any non-array Params is wrapped in a
        /// one-element array. For example, DBNull gives {""} and a single value 5 gives {5}.
        /// </summary>
        public object AS_GetRecords(System.String ProviderName, System.Int32 Count, out System.Int32 RecsOut, System.Int32 Options, System.String CommandText, ref object Params, ref object OwnerData)
        {
            CommandText = CommandText == null ? "" : CommandText;
            Params = Params is System.DBNull ? "" : Params;
            object[] odParams;
            if (Params is object[])
                odParams = (object[])Params;
            else
                odParams = new object[] { Params };                
            try
            {
                object lstObjcts = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options,CommandText, ref odParams , ref OwnerData);
                // Params goes back to the caller as an empty string, not as the array the service
                // returned through odParams.
                Params = "";
                return lstObjcts;
            }
            catch (System.ServiceModel.FaultException fex)
            {
                throw new COMException(fex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // Reconnects and retries once with the same odParams; Params is again reset to an
                // empty string.
                InicializaServer();
                object lstObjcts = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref odParams, ref OwnerData);
                Params = "";
                return lstObjcts;
            }
            catch (System.TimeoutException)
            {
                InicializaServer();
                object lstObjcts = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref odParams, ref OwnerData);
                Params = "";
                return lstObjcts;
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_DataRequest(System.String ProviderName, object Data)
        {
            object[] pdata_in;
            // DBNull becomes the one-element array {""}. Any other value must be an object[];
            // because the cast happens before the try, a failed cast reaches the caller as
            // InvalidCastException rather than COMException.
            if (!(Data is System.DBNull))
                pdata_in = (object[])Data;
            else
                pdata_in = new object[] { "" };

            try
            {
                return com.AS_DataRequest(ProviderName, pdata_in);
            }
            catch (System.ServiceModel.FaultException fex)
            {
                throw new COMException(fex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // Only communication failures reconnect and retry here. A timeout is reported with
                // the inactivity message instead; AS_GetProviderNames, AS_GetParams and
                // AS_RowRequest follow the same pattern.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, pdata_in);
            }
            catch (System.TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + Message);
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Reconnects and retries once on a communication failure; reports a timeout with the
        /// inactivity message.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException fex)
            {
                throw new COMException(fex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (System.TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + Message);
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// OwnerData is passed by reference, so on the retry path it goes to the service again as
        /// the first attempt left it.
        /// </summary>
        public object AS_GetParams(System.String ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException fex)
            {
                throw new COMException(fex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + Message);
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_RowRequest(System.String ProviderName, object Row, System.Int32 RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException fex)
            {
                throw new COMException(fex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + Message);
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Never reconnects. A communication failure is passed on with its own message, and a
        /// timeout with the inactivity message.
        /// </summary>
        public void AS_Execute(System.String ProviderName, System.String CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException fex)
            {
                throw new COMException(fex.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                throw new COMException(cex.Message);
            }
            catch (System.TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + Message);
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Logs in through the channel and returns the service's code unchanged. p_data_in is saved
        /// before the cast so InicializaServer can replay it. It must be an object[] or null; any
        /// other value fails the cast inside the try and is reported as a COMException with only
        /// the message.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            g_data_in = p_data_in;
            try
            {
                object[] pdata_in = (object[])p_data_in;
                object[] pdata_out;
                int rCode = com.ProgramLogin(pdata_in, out pdata_out, out p_txtError);
                p_data_out = pdata_out;
                return rCode;
            }
            catch (System.ServiceModel.FaultException fex)
            {
                throw new COMException(fex.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                // Communication and timeout failures do not throw. They return 0, set p_data_out
                // to 0 and put the exception text in p_txtError. InicializaServer does not treat
                // this as a failed login, because only a return code of 1 makes it throw.
                p_data_out = 0;
                p_txtError = cex.Message;
                return 0;
            }
            catch (System.TimeoutException tex)
            {
                p_data_out = 0;
                p_txtError = tex.Message;
                return 0;
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.Message);
            }

        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] pdata_in;
            // DBNull becomes {""}. Other values must be object[]; this cast sits outside the try,
            // so a failure is not wrapped in a COMException.
            if (pDataIN is System.DBNull)
                pdata_in = new object[] { "" };
            else
                pdata_in = (object[])pDataIN;
            try
            {
                object[] pdata_out;
                int rCode = com.Generic(pdata_in, out pdata_out);
                pDataOUT = pdata_out;
                return rCode;
            }
            catch (System.ServiceModel.FaultException fex)
            {
                throw new COMException(fex.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                // Generic does not reconnect. Both communication and timeout failures report the
                // exception type name followed by the inactivity message.
                throw new COMException(cex.GetType().FullName + Message);
            }
            catch (System.TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + Message);
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }


        /// <summary>
        /// No retry: every failure becomes a COMException, with the type name and message joined by
        /// two spaces. ActualizarSalidas, BuscarPathProgramaArreglo, GenerarRMT, AsignaEmpresa and
        /// Procesar_Empleado report failures the same way.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException fex)
            {
                throw new COMException(fex.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                throw new COMException(cex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + "  " + Message);
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException fex)
            {
                throw new COMException(fex.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                throw new COMException(cex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + "  " + Message);
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams,string pStTipUsua,string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // The program array is cast inside the try, so a non-array argument is reported as
                // a COMException that names InvalidCastException.
                object[] pdata_in = (object[])pArrPrograma;
                object[] pdata_out;
                com.BuscarPathProgramaArreglo(pdata_in, pStParams, pStTipUsua, pStCodUsua, out pdata_out);
                pDataOUT = pdata_out;
            }
            catch (System.ServiceModel.FaultException fex)
            {
                throw new COMException(fex.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                throw new COMException(cex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + "  " + Message);
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }


        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // A DBNull or other non-array argument fails this cast and is reported through the
                // generic catch.
                return com.GenerarRMT((object[])pDataIN);
            }
            catch (System.ServiceModel.FaultException fex)
            {
                throw new COMException(fex.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                throw new COMException(cex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + "  " + Message);
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                com.AsignaEmpresa((object[])pDataIN);
            }
            catch (System.ServiceModel.FaultException fex)
            {
                throw new COMException(fex.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                throw new COMException(cex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + "  " + Message);
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Reconnects and retries once on communication or timeout failures, like AS_ApplyUpdates
        /// and AS_GetRecords.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            object[] pdata_in;
            try
            {
                pdata_in = (object[])pDataIN;
                object[] pdata_out;
                int rCode = com.EjecutarSQL(pdata_in, out pdata_out, out pStError);
                pDataOUT = pdata_out;
                return rCode;
            }
            catch (System.ServiceModel.FaultException fex)
            {
                throw new COMException(fex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                // The input is cast again because pdata_in, assigned inside the try, is not
                // definitely assigned when a catch block runs.
                pdata_in = (object[])pDataIN;
                object[] pdata_out;
                int rCode = com.EjecutarSQL(pdata_in, out pdata_out, out pStError);
                pDataOUT = pdata_out;
                return rCode;                
            }
            catch (System.TimeoutException)
            {
                InicializaServer();
                pdata_in = (object[])pDataIN;
                object[] pdata_out;
                int rCode = com.EjecutarSQL(pdata_in, out pdata_out, out pStError);
                pDataOUT = pdata_out;
                return rCode;
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int Procesar_Empleado(object pDataIn, out object PDataOut, out string pStError)
        {
            try
            {
                // Unlike EjecutarSQL, a lost connection here is not retried but reported with the
                // inactivity message.
                object[] pdata_in = (object[])pDataIn;
                object[] pdata_out;
                int rCode = com.Procesar_Empleado(pdata_in, out pdata_out, out pStError);
                PDataOut = pdata_out;
                return rCode;
            }
            catch (System.ServiceModel.FaultException fex)
            {
                throw new COMException(fex.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                throw new COMException(cex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + "  " + Message);
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }


        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Closes the channel normally. A faulted WCF channel cannot be closed gracefully, so it is
        /// aborted instead. Both branches rely on the channel object also implementing
        /// IClientChannel.
        /// </summary>
        public void Dispose()
        {
            // com is still null if Set_Appserver never ran; then there is nothing to release.
            if (com != null)
            {
                if (((System.ServiceModel.IClientChannel)com).State == System.ServiceModel.CommunicationState.Faulted)
                {
                    ((System.ServiceModel.IClientChannel)com).Abort();
                }
                else
                {                   
                    ((System.ServiceModel.IClientChannel)com).Close();
                }
            }
        }
    }
}
