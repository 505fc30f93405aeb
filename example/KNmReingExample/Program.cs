/*
 * Console client that connects to the application server at HOST and PORT, logs in as USER,
 * optionally assigns COMPANY, then prints the server date and the result of one SQL query. The
 * address has to be set before the login, and the login comes before every other call. Exit code 2
 * means too few arguments, 1 means the login returned 1, and 0 means the run completed.
 */
using System;
using KNmReingBD;

namespace KNmReingExample
{
    /// <summary>
    /// Hace la parte del cliente COM: KNmReingExample.exe HOST PORT USER [COMPANY]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.WriteLine("Uso: KNmReingExample.exe HOST PORT USER [COMPANY]");
                return 2;
            }
            using (KNmReing lServidor = new KNmReing())
            {
                object lDatosOut;
                string lStError;
                lServidor.Set_Appserver(args[0], args[1]);
                // The login data is an object array whose first element is the user, and lDatosOut
                // is reused for the query result further down.
                int lCodigo = lServidor.ProgramLogin(new object[] { args[2] }, out lDatosOut, out lStError);
                Console.WriteLine("ProgramLogin: " + lCodigo + " " + lStError);
                if (lCodigo == 1)
                    return 1;
                if (args.Length > 3)
                {
                    lServidor.AsignaEmpresa(new object[] { args[3] });
                    Console.WriteLine("AsignaEmpresa: " + args[3]);
                }
                Console.WriteLine("BuscarFechaServidor: " + lServidor.BuscarFechaServidor());
                lCodigo = lServidor.EjecutarSQL(new object[] { "SELECT * FROM NM_EMPLE" }, out lDatosOut, out lStError);
                Console.WriteLine("EjecutarSQL: " + lCodigo + " " + string.Join(" | ", (object[])lDatosOut) + " " + lStError);
            }
            return 0;
        }
    }
}
