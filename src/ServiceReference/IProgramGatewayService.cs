namespace KAcPromgBD.ServiceReference {
    
    
    /// <summary>
    /// Representa un cliente de WCF para IProgramGatewayService.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKAcPromgWCF", SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IProgramGatewayService {
        
        /// <summary>
        /// Definición de contrato correspondiente a:
        /// -omitido-
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKAcPromgWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKAcPromgWCF/AS_ApplyUpdatesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        
        /// <summary>
        /// Definición de contrato correspondiente a:
        /// -omitido-
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKAcPromgWCF/AS_GetRecords", ReplyAction="http://kactus/IKAcPromgWCF/AS_GetRecordsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        
        /// <summary>
        /// Definición de contrato correspondiente a:
        /// -omitido-
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKAcPromgWCF/AS_DataRequest", ReplyAction="http://kactus/IKAcPromgWCF/AS_DataRequestResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);
        
        /// <summary>
        /// Definición de contrato correspondiente a:
        /// -omitido-
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKAcPromgWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKAcPromgWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        
        /// <summary>
        /// Definición de contrato correspondiente a:
        /// -omitido-
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKAcPromgWCF/AS_GetParams", ReplyAction="http://kactus/IKAcPromgWCF/AS_GetParamsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        
        /// <summary>
        /// Definición de contrato correspondiente a:
        /// -omitido-
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKAcPromgWCF/AS_RowRequest", ReplyAction="http://kactus/IKAcPromgWCF/AS_RowRequestResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        
        /// <summary>
        /// Definición de contrato correspondiente a:
        /// -omitido-
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKAcPromgWCF/AS_Execute", ReplyAction="http://kactus/IKAcPromgWCF/AS_ExecuteResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        
        /// <summary>
        /// Definición de contrato correspondiente a:
        /// -omitido-
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKAcPromgWCF/ProgramLogin", ReplyAction="http://kactus/IKAcPromgWCF/ProgramLoginResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        /// <summary>
        /// Definición de contrato correspondiente a:
        /// -omitido-
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKAcPromgWCF/Generic", ReplyAction="http://kactus/IKAcPromgWCF/GenericResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        
        /// <summary>
        /// Definición de contrato correspondiente a:
        /// -omitido-
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKAcPromgWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKAcPromgWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor();
        
        /// <summary>
        /// Definición de contrato correspondiente a:
        /// -omitido-
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKAcPromgWCF/ActualizarSalidas", ReplyAction="http://kactus/IKAcPromgWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        
        /// <summary>
        /// Definición de contrato correspondiente a:
        /// -omitido-
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKAcPromgWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKAcPromgWCF/BuscarPathProgramaArregloResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        
        /// <summary>
        /// Definición de contrato correspondiente a:
        /// -omitido-
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKAcPromgWCF/GenerarRMT", ReplyAction="http://kactus/IKAcPromgWCF/GenerarRMTResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);
        
        /// <summary>
        /// Definición de contrato correspondiente a:
        /// -omitido-
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKAcPromgWCF/AsignaEmpresa", ReplyAction="http://kactus/IKAcPromgWCF/AsignaEmpresaResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);
        
        /// <summary>
        /// Definición de contrato correspondiente a:
        /// -omitido-
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKAcPromgWCF/EjecutarSQL", ReplyAction="http://kactus/IKAcPromgWCF/EjecutarSQLResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
    }
}
