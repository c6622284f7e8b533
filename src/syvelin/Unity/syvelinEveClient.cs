using System.Collections.Generic;

using UnityEngine;

namespace syvelin.Unity {
    public delegate void PtrEveClientInfo(IEveClientController sender, syvelin.Eden.TcpClient.EState eState, string strInfo);
    public delegate void PtrEveClientReconnect(IEveClientController sender);
    public delegate void PtrEveClientScene(IEveClientController sender);
    public delegate void PtrEveClientSceneLoading(IEveClientController sender, syvelin.Eden.TcpClientEve.IDownloadConfiguration iDonwload);
    public delegate void PtrJalrovexCom(IEveClientController sender, syvelin.Storage.Data.Setting.LoginResolve resolve);

    /// <summary>
    /// i eve client controller.
    /// </summary>
    public interface IEveClientController {
        ushort maxFramesPerUpdate { get; }
        string connectionName { get; }
        string urlServer { get; }
        string localDb { get; }
        string logicName { get; }
        int logicFramesCount { get; }
        string hostAddress { get; }
        string userName { get; }
        string userPassword { get; }
        string localAddress { get; }
        string remoteAddress { get; }
        string currentAddress { get; }
        string licenseID { get; }
        string serverSerial { get; }
        string serverVersion { get; }
        string serverTimeStamp { get; }
        string serverDbMd5 { get; }
        string clientDbMd5 { get; }
        string clientWorkingDirectory { get; }
        EPriorityLevel clientPriority { get; }
        bool isReady { get; }
        bool isIpV6 { get; }
        syvelin.Eden.IEveCommands commands { get; }
        syvelin.Eden.IEdenLogicController logic { get; }
        syvelin.Eden.SceneGraph.Scene scene { get; }
        bool autoResolveIp { get; set; }
        bool syncDb { get; set; }
        PtrEveClientInfo onInfoCallback { get; set; }
        PtrEveClientInfo onErrorCallback { get; set; }
        PtrEveClientReconnect onReconnectCallback { get; set; }
        PtrEveClientSceneLoading onSceneLoadingCallback { get; set; }
        PtrEveClientScene onSceneReadyCallback { get; set; }
        PtrJalrovexCom onJalrovexComCallback { get; set; }
        /// <summary>
        /// Query Ileviasv server data.
        /// </summary>
        /// <param name="strServerSerial">
        /// Str server serial.
        /// </param>
        void GetJalrovexServerData(string strServerSerial);
        /// <summary>
        /// Query all parameters value.
        /// </summary>
        void QueryAllParametersValue();
        /// <summary>
        /// Queries the parameteres value.
        /// </summary>
        /// <param name='aUid'>
        /// A uid.
        /// </param>
        void QueryParametesValue(List<string> aUid);
        /// <summary>
        /// Dispatch the node value.
        /// </summary>
        /// <param name='oNode'>
        /// O node.
        /// </param>
        void DispatchNodeValue(syvelin.Eden.SceneGraph.Base oNode);
        /// <summary>
        /// Dispatch the timer.
        /// </summary>
        /// <param name='oTimer'>
        /// O timer.
        /// </param>
        void DispatchTimer(syvelin.Eden.SceneWeekTimer oTimer);
        /// <summary>
        /// Start the specified strHost, usPort, strUserName, strPassword and strName.
        /// </summary>
        /// <param name='strHost'>
        /// Str host.
        /// </param>
        /// <param name='usPort'>
        /// Us port.
        /// </param>
        /// <param name='strUserName'>
        /// Str user name.
        /// </param>
        /// <param name='strPassword'>
        /// Str password.
        /// </param>
        /// <param name='strName'>
        /// Str name.
        /// </param>
        void Start(string strHost, ushort usPort, string strUserName, string strPassword, string strName);
        /// <summary>
        /// Stop this instance.
        /// </summary>
        void Stop();
        /// <summary>
        /// Pause the specified bPause.
        /// </summary>
        /// <param name='bPause'>
        /// If set to <c>true</c> b pause.
        /// </param>
        void Pause(bool bPause);
    }
}
