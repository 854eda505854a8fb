namespace UPTData
{
	/// <summary>
	/// Marker interfaces without members: a component's kind as tested by is/typeof and by
	/// Connection.CanConnectType (through the full type name).
	/// </summary>
	public interface ICliqComp { }

	public interface IOptionComp { }

	public interface IPowerComp { }

	public interface IPowerHLAComp { }

	public interface IAnalogComp { }

	public interface IAnalogHFComp { }

	public interface IAnalogHLAComp { }

	public interface ISelectableGrapObject { }
}

namespace UPTData.UPTDeviceList
{
	public interface IDataContainerGraphObject { }
}
