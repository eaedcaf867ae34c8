/*
 * Signs in to the application server named on the command line (host, port, user, password)
 * through KAcPromg, and stops after disposing the client if login gives a nonzero result. After a
 * good login it reads the server date, makes a Generic call, then writes a delta to the EMPLEADOS
 * provider and reads that provider back. Fewer than four arguments make the indexing throw.
 */
using System;
using KAcPromgBD;

namespace Cliente
{
    /// <summary>
    /// Plays the desktop client's part: Cliente.exe host port user password.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var servidor = new KAcPromg();
            servidor.Set_Appserver(args[0], args[1]);

            object datosSalida;
            string txtError;
            int resultado = servidor.ProgramLogin(new object[] { args[2], args[3] }, out datosSalida, out txtError);
            Console.WriteLine("ProgramLogin: " + resultado);
            if (resultado != 0)
            {
                Console.WriteLine("Error: " + txtError);
                servidor.Dispose();
                return;
            }

            Console.WriteLine("Fecha del servidor: " + servidor.BuscarFechaServidor());
            Console.WriteLine("Generic: " + servidor.Generic(new object[] { "CONSULTA", 1 }, out datosSalida));

            object ownerData = "";
            object parametros = DBNull.Value;
            int errores, registros;
            servidor.AS_ApplyUpdates("EMPLEADOS", new byte[] { 1, 2, 3 }, 0, out errores, ref ownerData);
            Console.WriteLine("AS_ApplyUpdates: " + errores + " errores");
            var paquete = (byte[])servidor.AS_GetRecords("EMPLEADOS", -1, out registros, 0, null, ref parametros, ref ownerData);
            Console.WriteLine("AS_GetRecords: " + registros + " paquetes, " + paquete.Length + " bytes");

            servidor.Dispose();
        }
    }
}
