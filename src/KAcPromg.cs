/*
 * Exposes a WCF service channel to COM clients by forwarding each public method to the
 * IProgramGatewayService channel held in com, casting COM variants to object[] where the contract
 * takes arrays. Service faults and other failures are mostly rethrown as COMException.
 * Set_Appserver builds the channel and remembers the server and port, and ProgramLogin stores its
 * input so that InicializaServer can later rebuild the channel and replay that login. On a
 * CommunicationException or TimeoutException, several methods call InicializaServer and repeat the
 * same service call once, while others report the failure at once, often with the inactivity
 * message. For that replay to work, ProgramLogin must have run after Set_Appserver.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KAcPromgBD.ServiceReference;

namespace KAcPromgBD
{
   /// <summary>
   /// COM-registered under a fixed ProgId and Guid. Every call passes through the single channel in
   /// com, so calls made on one instance share one session and one stored login.
   /// </summary>
   [ComVisible(true),ProgId("KAcPromgBD.KAcPromg")]
   [ClassInterface(ClassInterfaceType.AutoDual)]
   [Guid("36DD933D-C939-44F7-AC2B-48E2399DA81D")]
   public class KAcPromg : IKAcPromg, Midas.IAppServer, IDisposable
        {
            public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
            {
                object obj;

                // The catch order matters: FaultException derives from CommunicationException, so
                // catching it first keeps an error returned by the server from being treated as a
                // broken connection and retried.
                try
                {
                    obj = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                    // A null result is turned into DBNull.Value, which COM interop marshals as a
                    // Null variant rather than an Empty one.
                    return obj == null ? DBNull.Value : obj;
                }
                catch (FaultException ex)
                {

                    throw new COMException(ex.Message);
                }
                catch (CommunicationException)
                {
                    // The channel is rebuilt and the login replayed, then the call is repeated
                    // once with the same arguments, so ErrorCount and OwnerData come from this
                    // second attempt.
                    InicializaServer();
                    obj = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                    return obj == null ? DBNull.Value : obj;
                }
                catch (TimeoutException)
                {
                    InicializaServer();
                    obj = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                    return obj == null ? DBNull.Value : obj;
                }
                catch (Exception ex)
                {

                    // The exception's full type name is prefixed with no separator, e.g. an
                    // InvalidCastException yields "System.InvalidCastException" directly followed
                    // by its message.
                    throw new COMException(ex.GetType().FullName + ex.Message);
                }


            }


            public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
            {
                if (CommandText == null) // Detectar valor nulo en parámetro CommandText
                    CommandText = "";
                if (Params is System.DBNull) // Detectar valor nulo en parámetro Params
                    Params = "";
                // The contract needs object[] for Params: an array passes through unchanged, and
                // any other value is wrapped in a one-element array, e.g. DBNull becomes { "" }
                // and 5 becomes { 5 }.
                var vBArrNetParam = Params is object[] ? (object[])Params : new object[1] { Params };
                object obj;
                try
                {
                    obj = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref vBArrNetParam, ref OwnerData);
                    // Params is reset to "" for the COM caller, so whatever the service writes
                    // back into vBArrNetParam is not passed out.
                    Params = "";
                    return obj;
                }
                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException)
                {
                    InicializaServer();
                    obj = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref vBArrNetParam, ref OwnerData);
                    Params = "";
                    return obj;
                }
                catch (TimeoutException)
                {
                    InicializaServer();
                    obj = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref vBArrNetParam, ref OwnerData);
                    Params = "";
                    return obj;
                }
                catch (Exception ex)
                {
                    throw new COMException(ex.GetType().FullName + ex.Message);
                }


            }


            public object AS_DataRequest(string ProviderName, object Data)
            {

                // Data must be DBNull or an object[]. DBNull is sent as { "" }, and because this
                // cast runs before the try, a non-array value raises InvalidCastException instead
                // of a COMException.
                var vBArrNetParam = !(Data is DBNull) ? (object[])Data : new object[1] { "" };
                try
                {
                    return com.AS_DataRequest(ProviderName, vBArrNetParam);
                }
                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException)
                {
                    // Unlike the timeout case below, a broken connection is repaired and the
                    // request is sent once more.
                    InicializaServer();
                    return com.AS_DataRequest(ProviderName, vBArrNetParam);
                }
                catch (TimeoutException ex)
                {

                    // A timeout is shown to the user as the inactivity message from the
                    // MensajeInactividad field, asking them to sign in again.
                    throw new COMException(ex.GetType().FullName + MensajeInactividad);
                }
                catch (Exception ex)
                {

                    throw new COMException(ex.GetType().FullName + ex.Message);
                }

            }

            public object AS_GetProviderNames()
            {
                try
                {
                    // No arguments need adapting, and the service's result is returned unchanged,
                    // null included.
                    return com.AS_GetProviderNames();
                }
                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException)
                {
                    InicializaServer();
                    return com.AS_GetProviderNames();
                }
                catch (TimeoutException ex)
                {

                    throw new COMException(ex.GetType().FullName + MensajeInactividad);
                }
                catch (Exception ex)
                {

                    throw new COMException(ex.GetType().FullName + ex.Message);
                }
            }

            public object AS_GetParams(string ProviderName, ref object OwnerData)
            {


                try
                {
                    // OwnerData is passed by reference straight through, so the COM caller sees
                    // whatever the service writes back.
                    return com.AS_GetParams(ProviderName, ref OwnerData);
                }
                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException)
                {
                    InicializaServer();
                    return com.AS_GetParams(ProviderName, ref OwnerData);
                }
                catch (TimeoutException ex)
                {

                    throw new COMException(ex.GetType().FullName + MensajeInactividad);
                }
                catch (Exception ex)
                {

                    throw new COMException(ex.GetType().FullName + ex.Message);
                }


            }


            public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
            {


                try
                {
                    // Row goes out as a plain object, not cast to an array, because the contract
                    // takes object here.
                    return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
                }
                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException)
                {
                    InicializaServer();
                    return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
                }
                catch (TimeoutException ex)
                {

                    throw new COMException(ex.GetType().FullName + MensajeInactividad);
                }
                catch (Exception ex)
                {

                    throw new COMException(ex.GetType().FullName + ex.Message);
                }


            }

            public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
            {


                try
                {
                    com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
                }
                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException ex)
                {

                    // A connection failure is reported with its own message instead of being
                    // retried, so the command is sent at most once.
                    throw new COMException(ex.Message);
                }
                catch (TimeoutException ex)
                {

                    throw new COMException(ex.GetType().FullName + MensajeInactividad);
                }
                catch (Exception ex)
                {

                    throw new COMException(ex.GetType().FullName + ex.Message);
                }


            }


            public int ProgramLogin(object p_data_in, out Object p_data_out, out string p_txtError)
            {
                try
                {
                    // The input is kept before the call so that InicializaServer can replay this
                    // same login after the channel is rebuilt.
                    g_data_in = p_data_in;
                    Object[] MytxtConnection;
                    int Myoperacion;


                    // p_data_in must be an object[]. A failed cast lands in the general catch, and
                    // the returned object[] is handed back to COM as an object.
                    Myoperacion = com.ProgramLogin((Object[])p_data_in, out MytxtConnection, out p_txtError);
                    p_data_out = MytxtConnection;


                    return Myoperacion;
                }
                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException ex)
                {
                    // Transport failures become a result instead of an exception: p_data_out holds
                    // a boxed 0, the message goes to p_txtError, and the method returns 0.
                    // InicializaServer treats only a result of 1 as a failed login.
                    p_data_out = 0;
                    p_txtError = ex.Message;
                    return 0;
                }
                catch (TimeoutException ex)
                {
                    p_data_out = 0;
                    p_txtError = ex.Message;
                    return 0;
                }
                catch (Exception ex)
                {

                    throw new COMException(ex.Message);
                }


            }


            public int Generic(object pDataIN, out object pDataOUT)
            {

                object[] arr;
                // A DBNull from COM is still sent to the service as the one-element array { "" }.
                if (pDataIN is System.DBNull)
                    arr = new Object[1] { "" }; // EJECUTAR SIN PARAMETROS
                else
                    arr = (Object[])pDataIN;


                try
                {
                    Object[] vBObjReturn;
                    int liAux;

                    liAux = com.Generic(arr, out vBObjReturn);

                    pDataOUT = vBObjReturn;
                    return liAux;
                }

                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException ex)
                {

                    // A connection failure is not retried here; both it and a timeout produce the
                    // exception type name directly followed by the inactivity message.
                    throw new COMException(ex.GetType().FullName + MensajeInactividad);
                }
                catch (TimeoutException ex)
                {
                    throw new COMException(ex.GetType().FullName + MensajeInactividad);
                }

                catch (Exception ex)
                {

                    throw new COMException(ex.GetType().FullName + ex.Message);
                }
            }

            public DateTime BuscarFechaServidor()
            {



                try
                {
                    return com.BuscarFechaServidor();
                }

                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException ex)
                {

                    // Here the type name and the text are joined by two spaces, e.g.
                    // "System.TimeoutException" plus two spaces, then the inactivity message.
                    throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
                }
                catch (TimeoutException ex)
                {
                    throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
                }
                catch (Exception ex)
                {

                    throw new COMException(ex.GetType().FullName + "  " + ex.Message);
                }
            }


            public void ActualizarSalidas(string pStCodProg)
            {



                try
                {
                    // Nothing is returned, so success shows only as the absence of an exception.
                    com.ActualizarSalidas(pStCodProg);
                }

                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException ex)
                {

                    throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
                }
                catch (TimeoutException ex)
                {
                    throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
                }
                catch (Exception ex)
                {

                    throw new COMException(ex.GetType().FullName + "  " + ex.Message);
                }
            }



            public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
            {
                try
                {
                    Object[] vBObjReturn;
                    // pArrPrograma must be an object[], and the service's out array is passed back
                    // to COM as an object.
                    com.BuscarPathProgramaArreglo((Object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out vBObjReturn);
                    pDataOUT = vBObjReturn;
                }

                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException ex)
                {

                    throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
                }
                catch (TimeoutException ex)
                {
                    throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
                }
                catch (Exception ex)
                {

                    throw new COMException(ex.GetType().FullName + "  " + ex.Message);
                }
            }

            public int GenerarRMT(object pDataIN)
            {
                try
                {
                    return com.GenerarRMT((Object[])pDataIN);
                }


                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException ex)
                {

                    throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
                }
                catch (TimeoutException ex)
                {
                    throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
                }
                catch (Exception ex)
                {

                    throw new COMException(ex.GetType().FullName + "  " + ex.Message);
                }

            }

            public void AsignaEmpresa(object pDataIN)
            {
                try
                {


                    // pDataIN must be an object[]; a failed cast is reported through the general
                    // catch with the type name and message.
                    com.AsignaEmpresa((Object[])pDataIN);
                }


                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException ex)
                {

                    throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
                }
                catch (TimeoutException ex)
                {
                    throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
                }
                catch (Exception ex)
                {

                    throw new COMException(ex.GetType().FullName + "  " + ex.Message);
                }

            }

            public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
            {
                try
                {
                    Object[] vBObjReturn;
                    int li;
                    li = com.EjecutarSQL((Object[])pDataIN, out vBObjReturn, out pStError);
                    pDataOUT = vBObjReturn;
                    return li;
                }


                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException)
                {
                    // On a connection failure or timeout, the channel is rebuilt and the statement
                    // is sent once more, so pDataOUT, pStError and the result come from the
                    // repeated call.
                    InicializaServer();
                    Object[] vBObjReturn;
                    int li;
                    li = com.EjecutarSQL((Object[])pDataIN, out vBObjReturn, out pStError);
                    pDataOUT = vBObjReturn;
                    return li;
                }
                catch (TimeoutException)
                {
                    InicializaServer();
                    Object[] vBObjReturn;
                    int li;
                    li = com.EjecutarSQL((Object[])pDataIN, out vBObjReturn, out pStError);
                    pDataOUT = vBObjReturn;
                    return li;
                }
                catch (Exception ex)
                {
                    throw new COMException(ex.GetType().FullName + "  " + ex.Message);
                }
            }

        #region Métodos y Propiedades Privadas

        /// <summary>
        /// The only route to the service. It is replaced by each Set_Appserver call, and every
        /// method uses whichever channel is current.
        /// </summary>
        private IProgramGatewayService com;
        /// <summary>
        /// Input of the last ProgramLogin call, replayed by InicializaServer when a connection has
        /// to be rebuilt.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// These receive the outputs of the replayed login; g_Txterror becomes the COMException
        /// text when that login returns 1.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Server and port from the last Set_Appserver call, reused by InicializaServer.
        /// </summary>
        private string g_servidor;
        private string g_puerto;

        /// <summary>
        /// Appended after the exception type name when a connection failure or timeout is reported
        /// without a retry.
        /// </summary>
        string MensajeInactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// No channel is built here; until Set_Appserver runs, com is null.
        /// </summary>
        public KAcPromg()
        {
        }

        /// <summary>
        /// Recovery path for the retrying methods: it reuses the stored server, port and login
        /// payload, and throws a COMException with the service's error text if the replayed login
        /// returns 1, so the caller's retry never runs.
        /// </summary>
        private void InicializaServer()
        {
            this.Set_Appserver(g_servidor, g_puerto);

            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new COMException(g_Txterror);

        }

        /// <summary>
        /// Must be called before any service method. It stores the server (valueA) and its port
        /// (valueB) so InicializaServer can rebuild the channel, and it aborts the previous channel
        /// before replacing com.
        /// </summary>
        public void Set_Appserver(string valueA, string valueB)
        {
            g_servidor = valueA;
            g_puerto = valueB;
            if (com != null)
                ((IClientChannel)com).Abort();
            com = new KactusDiscovery.ServiceWrapper<IProgramGatewayService>(valueA, valueB).Channel;
        }



        void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        public void Dispose()
        {
            // A faulted WCF channel is aborted because Close on it throws, and a healthy one is
            // closed normally. Nothing happens if Set_Appserver was never called.
            if (com != null)
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                    ((IClientChannel)com).Abort();
                else
                    ((IClientChannel)com).Close();
        }
        #endregion
    }

    /// <summary>
    /// COM interface for the login and business operations, without the AS_ methods. Because the
    /// class uses ClassInterfaceType.AutoDual, its public members are also reachable through the
    /// generated class interface.
    /// </summary>
    [ComVisible(true)]
    [Guid("9D590595-BB5E-4428-91F4-17316CEE49A3")]
    public interface IKAcPromg
    {
        void Set_Appserver(string valueA, string valueB);

        int ProgramLogin(object p_data_in, out Object p_data_out, out string p_txtError);


        int Generic(object pDataIN, out object pDataOUT);

        DateTime BuscarFechaServidor();


        void ActualizarSalidas(string pStCodProg);


        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);


        int GenerarRMT(object pDataIN);

        void AsignaEmpresa(object pDataIN);

        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);

    }
}
