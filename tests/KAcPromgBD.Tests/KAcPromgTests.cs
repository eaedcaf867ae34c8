using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using AppServer;
using KAcPromgBD;
using Xunit;

namespace KAcPromgBD.Tests
{
    /// <summary>
    /// Goes through KAcPromg as the desktop client does, against the stand-in server of
    /// stubs/AppServer opened in this process on a free port of 127.0.0.1.
    /// </summary>
    public class KAcPromgTests : IDisposable
    {
        /// <summary>
        /// Kept for the whole test so that Reiniciar reopens on the address KAcPromg was given, and
        /// so that provider names differ from test to test.
        /// </summary>
        private readonly int puerto;
        private ServiceHost host;
        private readonly KAcPromg servidor = new KAcPromg();
        private object datosSalida;
        private string txtError;

        public KAcPromgTests()
        {
            var libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            host = ServidorAplicacion.Abrir(puerto);
            servidor.Set_Appserver("127.0.0.1", puerto.ToString());
        }

        public void Dispose()
        {
            // Abort drops the open sessions at once, without waiting for the client to close them.
            host.Abort();
        }

        private int Ingresar(string usuario = "ana")
        {
            return servidor.ProgramLogin(new object[] { usuario, "clave" }, out datosSalida, out txtError);
        }

        /// <summary>
        /// Drops every connection to the server, then opens it again on the same port.
        /// </summary>
        private void Reiniciar()
        {
            // ServidorAplicacion is PerSession and keeps the signed-in user per instance, so any
            // session opened after this has no user until ProgramLogin runs again.
            host.Abort();
            host = ServidorAplicacion.Abrir(puerto);
        }

        [Fact]
        public void Sesion()
        {
            Assert.Equal(0, Ingresar());
            Assert.Equal(new object[] { "ana" }, datosSalida);
            servidor.Dispose();
            // After Dispose, later calls are expected to fail as COMException.
            Assert.Throws<COMException>(() => servidor.BuscarFechaServidor());
        }

        [Fact]
        public void FechaServidor()
        {
            Ingresar();
            Assert.InRange(servidor.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void Generic()
        {
            Ingresar();
            Assert.Equal(2, servidor.Generic(new object[] { "CONSULTA", 7 }, out datosSalida));
            Assert.Equal(new object[] { "CONSULTA", 7 }, datosSalida);
            Assert.Equal(1, servidor.Generic(DBNull.Value, out datosSalida));
            Assert.Equal(new object[] { "" }, datosSalida);
        }

        [Fact]
        public void EjecutarSQL()
        {
            Ingresar();
            Assert.Equal(2, servidor.EjecutarSQL(new object[] { "SELECT 1", 3 }, out datosSalida, out txtError));
            Assert.Equal(new object[] { "SELECT 1", 3 }, datosSalida);
            Assert.Equal("", txtError);
        }

        [Fact]
        public void BuscarPathProgramaArreglo()
        {
            Ingresar();
            servidor.BuscarPathProgramaArreglo(new object[] { "NOMINA", "CONTAB" }, "-x", "A", "ana", out datosSalida);
            Assert.Equal(new object[] { "NOMINA -x", "CONTAB -x" }, datosSalida);
        }

        [Fact]
        public void ActualizarSalidas()
        {
            Ingresar();
            servidor.ActualizarSalidas("NOMINA");
        }

        [Fact]
        public void AsignaEmpresa()
        {
            Ingresar();
            servidor.AsignaEmpresa(new object[] { "01" });
        }

        [Fact]
        public void GenerarRMT()
        {
            Ingresar();
            Assert.Equal(3, servidor.GenerarRMT(new object[] { "a", "b", "c" }));
        }

        [Fact]
        public void Proveedor()
        {
            Ingresar();
            // g_proveedores is static and outlives each host, so putting the port in the name
            // keeps this provider apart from packets left by other tests.
            string proveedor = "P" + puerto;
            object ownerData = "", parametros = DBNull.Value;
            int errores, registros;
            Assert.Equal(DBNull.Value, servidor.AS_ApplyUpdates(proveedor, new byte[] { 1, 2 }, 0, out errores, ref ownerData));
            Assert.Equal(0, errores);
            Assert.Equal(new byte[] { 1, 2 }, servidor.AS_GetRecords(proveedor, -1, out registros, 0, null, ref parametros, ref ownerData));
            Assert.Equal(1, registros);
            Assert.Equal("", parametros);
            parametros = 5;
            // Count 0 takes no packet, so the joined result is an empty array.
            Assert.Equal(new byte[0], servidor.AS_GetRecords(proveedor, 0, out registros, 0, "SQL", ref parametros, ref ownerData));
            Assert.Equal("", parametros);
            Assert.Contains(proveedor, ((string)servidor.AS_GetProviderNames()).Split(','));
            Assert.Equal(1, servidor.AS_GetParams(proveedor, ref ownerData));
            Assert.Equal("fila", servidor.AS_RowRequest(proveedor, "fila", 1, ref ownerData));
            Assert.Equal(2, servidor.AS_DataRequest(proveedor, new object[] { "a", "b" }));
            servidor.AS_Execute(proveedor, "BORRAR", ref parametros, ref ownerData);
            Assert.Equal("BORRAR", parametros);
        }

        [Fact]
        public void ReconectaYReintenta()
        {
            Ingresar();
            object ownerData = "", parametros = DBNull.Value;
            int registros;
            Reiniciar();
            Assert.IsType<byte[]>(servidor.AS_GetRecords("R" + puerto, -1, out registros, 0, null, ref parametros, ref ownerData));
            Reiniciar();
            Assert.Equal(1, servidor.EjecutarSQL(new object[] { "SELECT 1" }, out datosSalida, out txtError));
        }

        [Fact]
        public void FallosDelServidor()
        {
            var error = Assert.Throws<COMException>(() => servidor.BuscarFechaServidor());
            Assert.Contains("Sesión no iniciada", error.Message);
            Ingresar();
            Assert.Contains("Programa no indicado", Assert.Throws<COMException>(() => servidor.ActualizarSalidas("")).Message);
            Assert.Contains("Empresa no indicada", Assert.Throws<COMException>(() => servidor.AsignaEmpresa(new object[] { "" })).Message);
        }

        [Fact]
        public void IngresoRechazadoYServidorCaido()
        {
            Assert.Equal(1, Ingresar(""));
            Assert.Equal("Usuario o clave no válidos", txtError);
            Assert.Equal(0, Ingresar());
            // The host is not reopened, so this login cannot reach any server. The test still
            // expects a 0 result, with datosSalida set to 0 and txtError filled.
            host.Abort();
            Assert.Equal(0, Ingresar());
            Assert.Equal(0, datosSalida);
            Assert.False(string.IsNullOrEmpty(txtError));
        }

        [Fact]
        public void SinReintentoTrasCaida()
        {
            Ingresar();
            object ownerData = "", parametros = "";
            Reiniciar();
            // Unlike AS_GetRecords and EjecutarSQL in ReconectaYReintenta, these two calls are
            // expected to fail after the restart rather than reconnect.
            Assert.Throws<COMException>(() => servidor.AS_Execute("E", "X", ref parametros, ref ownerData));
            Assert.Throws<COMException>(() => servidor.Generic(DBNull.Value, out datosSalida));
        }
    }
}
