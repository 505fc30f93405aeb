// Stand-in for the Kactus application server, which can't be had here: answers every call of IKNmReingWCF
// from the call and from its session (the user logged in, the company assigned, the deltas kept per provider).
using System;
using System.Collections.Generic;
using System.ServiceModel;
using KNmReingBD.ServiceReference;

namespace KNmReingWCF
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class KNmReingWCFServicio : IKNmReingWCF
    {
        private string g_usuario = null;
        private string g_empresa = "";
        private Dictionary<string, object> g_deltas = new Dictionary<string, object>();

        private void Llamada(string pStLlamada, params object[] pArgs)
        {
            Console.WriteLine(pStLlamada + "(" + string.Join(", ", pArgs ?? new object[0]) + ")");
            if (g_usuario == null && pStLlamada != "ProgramLogin")
                throw new FaultException("Sesión no iniciada");
        }

        private static bool Vacio(object[] pDatos)
        {
            return pDatos == null || pDatos.Length == 0 || string.IsNullOrEmpty(Convert.ToString(pDatos[0]));
        }

        private object[] ConEmpresa(object[] pDatos)
        {
            object[] lDatos = new object[pDatos.Length + 1];
            pDatos.CopyTo(lDatos, 0);
            lDatos[pDatos.Length] = g_empresa;
            return lDatos;
        }

        private int Procesar(string pStLlamada, object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Llamada(pStLlamada, pDataIN);
            bool lBoVacio = Vacio(pDataIN);
            pDataOUT = lBoVacio ? null : ConEmpresa(pDataIN);
            pStError = lBoVacio ? "Dato requerido" : "";
            return lBoVacio ? 1 : 0;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Llamada("ProgramLogin", pDataIN);
            if (Vacio(pDataIN))
            {
                pDataOUT = null;
                pStError = "Usuario requerido";
                return 1;
            }
            g_usuario = Convert.ToString(pDataIN[0]);
            pDataOUT = new object[] { g_usuario };
            pStError = "";
            return 0;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Llamada("AsignaEmpresa", pDataIN);
            g_empresa = Convert.ToString(pDataIN[0]);
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            string lStError;
            return Procesar("Generic", pDataIN, out pDataOUT, out lStError);
        }

        public int GenerarRMT(object[] pDataIN)
        {
            object[] lDataOUT;
            string lStError;
            return Procesar("GenerarRMT", pDataIN, out lDataOUT, out lStError);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            return Procesar("EjecutarSQL", pDataIN, out pDataOUT, out pStError);
        }

        public int Procesar_Empleado(object[] pDataIn, out object[] PDataOut, out string pStError)
        {
            return Procesar("Procesar_Empleado", pDataIn, out PDataOut, out pStError);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Llamada("BuscarPathProgramaArreglo", pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = Array.ConvertAll(pArrPrograma, lPrograma => (object)(lPrograma + ".exe"));
        }

        public DateTime BuscarFechaServidor()
        {
            Llamada("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Llamada("ActualizarSalidas", pStCodProg);
            if (string.IsNullOrEmpty(pStCodProg))
                throw new FaultException("Dato requerido");
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Llamada("AS_ApplyUpdates", ProviderName, MaxErrors);
            g_deltas[ProviderName] = Delta;
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Llamada("AS_GetRecords", ProviderName, Count, Options, CommandText);
            object lDelta;
            RecsOut = g_deltas.TryGetValue(ProviderName, out lDelta) ? 1 : 0;
            return lDelta;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Llamada("AS_DataRequest", ProviderName);
            return string.Join(",", Data);
        }

        public object AS_GetProviderNames()
        {
            Llamada("AS_GetProviderNames");
            return string.Join(",", g_deltas.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Llamada("AS_GetParams", ProviderName);
            return OwnerData;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Llamada("AS_RowRequest", ProviderName, RequestType);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Llamada("AS_Execute", ProviderName, CommandText, Params);
        }
    }
}
