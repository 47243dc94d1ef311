// Stand-in for the host framework's project objects: plain named objects and folders.
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Project
{
	public interface IHmiObject
	{
	}

	public enum FolderTypes
	{
		HmiSimple
	}

	public class FolderIdentifier
	{
		public string FolderName { get; set; }
	}

	public interface IHmiFolder : IHmiObject
	{
		FolderTypes FolderType { get; }
		FolderIdentifier FolderIdenifier { get; }
	}

	/// <summary>
	/// A project object, shown by its name.
	/// </summary>
	public class HmiObject : IHmiObject
	{
		private string name;

		public HmiObject(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public class HmiFolder : HmiObject, IHmiFolder
	{
		private FolderIdentifier identifier = new FolderIdentifier();

		public HmiFolder(string name, FolderTypes type)
			: base(name)
		{
			identifier.FolderName = name;
			FolderType = type;
		}

		public FolderTypes FolderType { get; private set; }

		public FolderIdentifier FolderIdenifier
		{
			get { return identifier; }
		}
	}

	/// <summary>
	/// A reference to a project object that is resolved in a project context.
	/// </summary>
	public class HmiObjectHandle
	{
		private IHmiObject target;

		public HmiObjectHandle(IHmiObject target)
		{
			this.target = target;
		}

		public IHmiObject GetHmiObject(IContext context)
		{
			return target;
		}
	}

	public class ObjectEditCommandArgs : CommandArgs
	{
		private IHmiObject objectToEdit;
		private object userObject;

		public ObjectEditCommandArgs(string commandId, IHmiObject obj, object userObject)
			: base(commandId)
		{
			objectToEdit = obj;
			this.userObject = userObject;
		}

		public IHmiObject ObjectToEdit
		{
			get { return objectToEdit; }
		}

		public object UserObject
		{
			get { return userObject; }
		}
	}
}
