// Stand-in for the COM persistence interfaces of the FDT interop (outside code that can't be had):
// how a DTM saves its data into the property bag or stream that the container keeps for it.
namespace Jigfdt.COMInterop
{
    using System.Runtime.InteropServices;

    public interface UCOMIErrorLog
    {
        void AddError(string propertyName, EXCEPINFO excepInfo);
    }

    public interface UCOMIPropertyBag
    {
        void Read(string pszPropName, out object pVar, UCOMIErrorLog pErrorLog);
        void Write(string pszPropName, ref object pVar);
    }

    public interface UCOMIPersistPropertyBag
    {
        void InitNew();
        void Load(UCOMIPropertyBag propertyBag, UCOMIErrorLog errorLog);
        void Save(UCOMIPropertyBag propertyBag, bool clearDirty, bool saveAllProperties);
    }

    public interface UCOMIPersistStreamInit
    {
        void InitNew();
        void Load(UCOMIStream stream);
        void Save(UCOMIStream stream, bool clearDirty);
    }
}
