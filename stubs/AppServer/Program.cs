// Stand-in for the application server, a host program that can't be had here: it serves
// IProgramGatewayService over net.tcp on 127.0.0.1 and computes every answer from what the call
// sent, with no database. Provider packets are kept in memory while the process runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using KAcPromgBD.ServiceReference;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class ServidorAplicacion : IProgramGatewayService
    {
        /// <summary>
        /// Provider name to its byte[] packets, shared by every session.
        /// </summary>
        private static readonly Dictionary<string, List<byte[]>> g_proveedores = new Dictionary<string, List<byte[]>>();

        private string g_usuario;

        public static void Main(string[] args)
        {
            int puerto = args.Length > 0 ? int.Parse(args[0]) : 8523;
            Abrir(puerto);
            Console.WriteLine("Servidor escuchando en net.tcp://127.0.0.1:" + puerto + "/");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// Opens the stand-in at net.tcp://127.0.0.1:{puerto}/ and returns its host.
        /// </summary>
        public static ServiceHost Abrir(int puerto)
        {
            var host = new ServiceHost(typeof(ServidorAplicacion));
            host.AddServiceEndpoint(typeof(IProgramGatewayService), new NetTcpBinding(SecurityMode.None), "net.tcp://127.0.0.1:" + puerto + "/");
            host.Open();
            return host;
        }

        /// <summary>
        /// Prints the operation and its values, then refuses a session that has not signed in.
        /// </summary>
        private void Registrar(string operacion, params object[] valores)
        {
            Console.WriteLine(operacion + "(" + string.Join(", ", valores.Select(Texto)) + ")");
            if (g_usuario == null)
                throw new FaultException("Sesión no iniciada");
        }

        private static string Texto(object valor)
        {
            if (valor is byte[])
                return "byte[" + ((byte[])valor).Length + "]";
            if (valor is object[])
                return "{" + string.Join(", ", ((object[])valor).Select(Texto)) + "}";
            return valor == null ? "null" : valor.ToString();
        }

        private static List<byte[]> Paquetes(string proveedor)
        {
            List<byte[]> paquetes;
            return g_proveedores.TryGetValue(proveedor, out paquetes) ? paquetes : new List<byte[]>();
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Console.WriteLine("ProgramLogin(" + Texto(pDataIN) + ")");
            pDataOUT = null;
            pStError = null;
            if (pDataIN == null || pDataIN.Length < 2 || string.IsNullOrEmpty(pDataIN[0] as string) || string.IsNullOrEmpty(pDataIN[1] as string))
            {
                pStError = "Usuario o clave no válidos";
                return 1;
            }
            g_usuario = (string)pDataIN[0];
            pDataOUT = new object[] { g_usuario };
            return 0;
        }

        public DateTime BuscarFechaServidor()
        {
            Registrar("BuscarFechaServidor");
            return DateTime.Now;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Registrar("Generic", (object)pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Registrar("EjecutarSQL", (object)pDataIN);
            pDataOUT = pDataIN;
            pStError = "";
            return pDataIN.Length;
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Registrar("GenerarRMT", (object)pDataIN);
            return pDataIN.Length;
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Registrar("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma.Select(programa => (object)(programa + " " + pStParams)).ToArray();
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Registrar("ActualizarSalidas", pStCodProg);
            if (string.IsNullOrEmpty(pStCodProg))
                throw new FaultException("Programa no indicado");
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Registrar("AsignaEmpresa", (object)pDataIN);
            if (pDataIN == null || pDataIN.Length == 0 || string.IsNullOrEmpty(Convert.ToString(pDataIN[0])))
                throw new FaultException("Empresa no indicada");
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Registrar("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            ErrorCount = Delta is byte[] ? 0 : 1;
            if (Delta is byte[])
                lock (g_proveedores)
                {
                    if (!g_proveedores.ContainsKey(ProviderName))
                        g_proveedores[ProviderName] = new List<byte[]>();
                    g_proveedores[ProviderName].Add((byte[])Delta);
                }
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Registrar("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            lock (g_proveedores)
            {
                var paquetes = Paquetes(ProviderName).Take(Count < 0 ? int.MaxValue : Count).ToList();
                RecsOut = paquetes.Count;
                return paquetes.SelectMany(paquete => paquete).ToArray();
            }
        }

        public object AS_GetProviderNames()
        {
            Registrar("AS_GetProviderNames");
            lock (g_proveedores)
                return string.Join(",", g_proveedores.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Registrar("AS_GetParams", ProviderName, OwnerData);
            lock (g_proveedores)
                return Paquetes(ProviderName).Count;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Registrar("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            return Row;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Registrar("AS_DataRequest", ProviderName, Data);
            return Data.Length;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Registrar("AS_Execute", ProviderName, CommandText, Params, OwnerData);
            Params = CommandText;
        }
    }
}
