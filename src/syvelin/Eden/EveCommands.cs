using System;
using System.Collections.Generic;

namespace syvelin.Eden
{
    /// <summary>
    /// The Eve commands of a DriverEve: parameter values and queries, sent as frames (see DriverEve).
    /// </summary>
    public class EveCommands : IEveCommands
    {
        private DriverEve m_driver;

        public EveCommands(DriverEve driver)
        {
            m_driver = driver;
        }

        void query(EEveCommand eCommand, EValue eValue = EValue.CharString, byte[] data = null)
        {
            m_driver.Send(new EdenFrame((uint)eCommand, EProtocolDataFrameScope.Read, eValue, data));
        }

        void query(EEveCommand eCommand, string value)
        {
            m_driver.Send(EdenFrame.FromString((uint)eCommand, EProtocolDataFrameScope.Read, value));
        }

        void query(EEveCommand eCommand, uint uid)
        {
            query(eCommand, EValue.UInt, BitConverter.GetBytes(uid));
        }

        void write(uint uid, EValue eValue, byte[] data, bool bPhysical)
        {
            m_driver.Send(new EdenFrame(uid, bPhysical ? EProtocolDataFrameScope.Physical : EProtocolDataFrameScope.Write, eValue, data));
        }

        public void AddFrameToQueue(IFrame iFrame) { m_driver.Send(iFrame); }
        public void QueryParametersUID() { query(EEveCommand.CmdQueryParametersUID); }
        public void QueryParameterValue(uint uid) { m_driver.Send(new EdenFrame(uid, EProtocolDataFrameScope.Read, EValue.UChar, null)); }
        public void QueryParameterConfiguration(uint uid) { query(EEveCommand.CmdQueryParameterConfiguration, uid); }
        public void QueryParameterSettings(uint uid) { query(EEveCommand.CmdQueryParameterSettings, uid); }
        public void QueryParameterUIConfiguration(uint uid) { query(EEveCommand.CmdQueryParameterUIConfiguration, uid); }
        public void QueryUserUI(string strUserName = "") { query(EEveCommand.CmdQueryUserUI, strUserName); }
        public void QuerySendUserUI(string strUserName, string strXMLUI) { query(EEveCommand.CmdQueryUserUI, strUserName + "\n" + strXMLUI); }
        public void QueryDbMd5() { query(EEveCommand.CmdQueryDbMd5); }
        public void QueryDbMaxSize() { query(EEveCommand.CmdQueryDbMaxSize); }
        public void QueryClientLevel() { query(EEveCommand.CmdQueryClientLevel); }
        public void QueryFolderCreate(string strFolder) { query(EEveCommand.CmdQueryFolderCreate, strFolder); }
        public void QueryFolderDelete(string strFolder) { query(EEveCommand.CmdQueryFolderDelete, strFolder); }
        public void QueryFileCreate(string strFile) { query(EEveCommand.CmdQueryFileCreate, strFile); }
        public void QueryFileDelete(string strFile) { query(EEveCommand.CmdQueryFileDelete, strFile); }
        public void QueryFileMd5(string strFile) { query(EEveCommand.CmdQueryFileMd5, strFile); }
        public void QueryDbChange(string strMd5ServerFile, string strServerFile) { query(EEveCommand.CmdQueryDbChange, strMd5ServerFile + "\n" + strServerFile); }
        public void QueryServerSerial() { query(EEveCommand.CmdQueryServerSerial); }
        public void QueryServerLicenseID() { query(EEveCommand.CmdQueryServerLicenseID); }
        public void QueryServerVersion() { query(EEveCommand.CmdQueryServerVersion); }
        public void QueryParameterReady(uint uid) { query(EEveCommand.CmdQueryParameterReady, uid); }
        public void QueryClientsCount() { query(EEveCommand.CmdQueryClientsCount); }
        public void QueryServerTimeStamp() { query(EEveCommand.CmdQueryServerTimeStamp); }
        public void QueryExecuteCommandLine(string strCommand) { query(EEveCommand.CmdQueryExecuteCommandLine, strCommand); }
        public void QueryFileAppendData(string strDestinationFile, string strSourceFile, int offset, int blockSize) { query(EEveCommand.CmdQueryFileAppendData, strDestinationFile + "\n" + strSourceFile + "\n" + offset + "\n" + blockSize); }
        public void QueryDownloadConfiguration(string strFileDestination, string strMd5Configuration = "00000000000000000000000000000000") { query(EEveCommand.CmdQueryDownloadConfiguration, strMd5Configuration); }
        public void QueryUploadConfiguration(string strFileSource, int blockSize = 524288) { query(EEveCommand.CmdQueryFileData, strFileSource + "\n" + blockSize); }
        public void QueryEnableRawBusMessage() { query(EEveCommand.CmdEdenRawBusMessage); }
        public void SendBroadcastMessage(string strMessage, EPriorityLevel eLevel) { write((uint)EEveCommand.CmdEdenMessage, EValue.CharString, Globals.encoding.GetBytes("<msg level=\"" + (int)eLevel + "\">" + strMessage + "</msg>"), false); }
        public void SendBroadcastData(string strData) { write((uint)EEveCommand.CmdBroadcastData, EValue.CharString, Globals.encoding.GetBytes(strData), false); }
        public void SendEnableRawBusMessage(bool bEnable) { write((uint)EEveCommand.CmdEdenRawBusMessage, EValue.UChar, new byte[] { (byte)(bEnable ? 1 : 0) }, false); }
        public void SendParameterValueAsFrame(IFrame iFrame) { m_driver.Send(iFrame); }
        public void SendParameterValueAsByte(uint uid, byte val, bool bPhysical = false) { write(uid, EValue.UChar, new byte[] { val }, bPhysical); }
        public void SendParameterValueAsFloat(uint uid, float val, bool bPhysical = false) { write(uid, EValue.Float, BitConverter.GetBytes(val), bPhysical); }
        public void SendParameterValueAsUint(uint uid, uint val, bool bPhysical = false) { write(uid, EValue.UInt, BitConverter.GetBytes(val), bPhysical); }
        public void SendParameterValueAsString(uint uid, string val, bool bPhysical = false) { write(uid, EValue.CharString, Globals.encoding.GetBytes(val ?? string.Empty), bPhysical); }
        public void SendParameterValueAsArray(uint uid, byte[] val, bool bPhysical = false) { write(uid, EValue.BinaryData, val, bPhysical); }
        public void SendQuantumFrame(byte[] data, bool bPhysical = false) { write((uint)EEveCommand.CmdQuantumFrame, EValue.BinaryData, data, bPhysical); }
    }
}
