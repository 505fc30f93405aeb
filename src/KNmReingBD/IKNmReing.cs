/*
 * COM-visible contract implemented by KNmReing. Parameters are loose objects so COM variants can
 * be passed in, and the implementation casts them to object arrays before forwarding each call
 * over WCF.
 */
using System;
using System.Runtime.InteropServices;

namespace KNmReingBD
{
    [ComVisible(true)]
    [Guid("F02EF8B1-4155-4E20-BE49-36FA474F3EC1")]
    public interface IKNmReing
    {
        /// <summary>
        /// Must be called first, because it creates the channel that every other member uses.
        /// </summary>
        void Set_Appserver( string pStServidor, string pStPuerto );
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);        

        int GenerarRMT(object pDataIN);

        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        
        int Procesar_Empleado(object pDataIn, out object PDataOut, out string pStError);
    }
}
