namespace KrakenV3ProCFU.Resources
{
	using System.Diagnostics;

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	internal class ResourceStr
	{
		private static global::System.Resources.ResourceManager resourceMan;

		private static global::System.Globalization.CultureInfo resourceCulture;

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new global::System.Resources.ResourceManager("KrakenV3ProCFU.Resources.ResourceStr", typeof(ResourceStr).Assembly);
				}
				return resourceMan;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		internal static string anotherupdaterequired
		{
			get
			{
				return ResourceManager.GetString("anotherupdaterequired", resourceCulture);
			}
		}

		internal static string anupdaterequired
		{
			get
			{
				return ResourceManager.GetString("anupdaterequired", resourceCulture);
			}
		}

		internal static string back
		{
			get
			{
				return ResourceManager.GetString("back", resourceCulture);
			}
		}

		internal static string can_tpoweronheadset
		{
			get
			{
				return ResourceManager.GetString("can'tpoweronheadset", resourceCulture);
			}
		}

		internal static string cancel
		{
			get
			{
				return ResourceManager.GetString("cancel", resourceCulture);
			}
		}

		internal static string checkheadset
		{
			get
			{
				return ResourceManager.GetString("checkheadset", resourceCulture);
			}
		}

		internal static string checkverfail
		{
			get
			{
				return ResourceManager.GetString("checkverfail", resourceCulture);
			}
		}

		internal static string close
		{
			get
			{
				return ResourceManager.GetString("close", resourceCulture);
			}
		}

		internal static string connectadapter
		{
			get
			{
				return ResourceManager.GetString("connectadapter", resourceCulture);
			}
		}

		internal static string connheadset2pc
		{
			get
			{
				return ResourceManager.GetString("connheadset2pc", resourceCulture);
			}
		}

		internal static string connnonusbhub
		{
			get
			{
				return ResourceManager.GetString("connnonusbhub", resourceCulture);
			}
		}

		internal static string devicewithnewver
		{
			get
			{
				return ResourceManager.GetString("devicewithnewver", resourceCulture);
			}
		}

		internal static string dongle
		{
			get
			{
				return ResourceManager.GetString("dongle", resourceCulture);
			}
		}

		internal static string donglelatestfw
		{
			get
			{
				return ResourceManager.GetString("donglelatestfw", resourceCulture);
			}
		}

		internal static string dongleupdatepass
		{
			get
			{
				return ResourceManager.GetString("dongleupdatepass", resourceCulture);
			}
		}

		internal static string donglever
		{
			get
			{
				return ResourceManager.GetString("donglever", resourceCulture);
			}
		}

		internal static string flowinstruction
		{
			get
			{
				return ResourceManager.GetString("flowinstruction", resourceCulture);
			}
		}

		internal static string guidemessage
		{
			get
			{
				return ResourceManager.GetString("guidemessage", resourceCulture);
			}
		}

		internal static string headsethavelatestfw
		{
			get
			{
				return ResourceManager.GetString("headsethavelatestfw", resourceCulture);
			}
		}

		internal static string headsetver
		{
			get
			{
				return ResourceManager.GetString("headsetver", resourceCulture);
			}
		}

		internal static string holdhypersense
		{
			get
			{
				return ResourceManager.GetString("holdhypersense", resourceCulture);
			}
		}

		internal static string hypersensepower
		{
			get
			{
				return ResourceManager.GetString("hypersensepower", resourceCulture);
			}
		}

		internal static string newver
		{
			get
			{
				return ResourceManager.GetString("newver", resourceCulture);
			}
		}

		internal static string next
		{
			get
			{
				return ResourceManager.GetString("next", resourceCulture);
			}
		}

		internal static string NotNeedUpdateRequired
		{
			get
			{
				return ResourceManager.GetString("NotNeedUpdateRequired", resourceCulture);
			}
		}

		internal static string Nounplug
		{
			get
			{
				return ResourceManager.GetString("Nounplug", resourceCulture);
			}
		}

		internal static string noupdaterequired
		{
			get
			{
				return ResourceManager.GetString("noupdaterequired", resourceCulture);
			}
		}

		internal static string plugindongle
		{
			get
			{
				return ResourceManager.GetString("plugindongle", resourceCulture);
			}
		}

		internal static string poweronheadset
		{
			get
			{
				return ResourceManager.GetString("poweronheadset", resourceCulture);
			}
		}

		internal static string reconnectdev
		{
			get
			{
				return ResourceManager.GetString("reconnectdev", resourceCulture);
			}
		}

		internal static string reconnectdongletopc
		{
			get
			{
				return ResourceManager.GetString("reconnectdongletopc", resourceCulture);
			}
		}

		internal static string removedongle
		{
			get
			{
				return ResourceManager.GetString("removedongle", resourceCulture);
			}
		}

		internal static string replugdongle
		{
			get
			{
				return ResourceManager.GetString("replugdongle", resourceCulture);
			}
		}

		internal static string shutdownrazerapps
		{
			get
			{
				return ResourceManager.GetString("shutdownrazerapps", resourceCulture);
			}
		}

		internal static string startagain
		{
			get
			{
				return ResourceManager.GetString("startagain", resourceCulture);
			}
		}

		internal static string Title
		{
			get
			{
				return ResourceManager.GetString("Title", resourceCulture);
			}
		}

		internal static string unplugheadset
		{
			get
			{
				return ResourceManager.GetString("unplugheadset", resourceCulture);
			}
		}

		internal static string update
		{
			get
			{
				return ResourceManager.GetString("update", resourceCulture);
			}
		}

		internal static string updatecomplete
		{
			get
			{
				return ResourceManager.GetString("updatecomplete", resourceCulture);
			}
		}

		internal static string updateddev
		{
			get
			{
				return ResourceManager.GetString("updateddev", resourceCulture);
			}
		}

		internal static string updatefail
		{
			get
			{
				return ResourceManager.GetString("updatefail", resourceCulture);
			}
		}

		internal static string updatefw
		{
			get
			{
				return ResourceManager.GetString("updatefw", resourceCulture);
			}
		}

		internal static string updateonedev
		{
			get
			{
				return ResourceManager.GetString("updateonedev", resourceCulture);
			}
		}

		internal static string updatesuccessful
		{
			get
			{
				return ResourceManager.GetString("updatesuccessful", resourceCulture);
			}
		}

		internal static string v3pro
		{
			get
			{
				return ResourceManager.GetString("v3pro", resourceCulture);
			}
		}

		internal static string welcomenote
		{
			get
			{
				return ResourceManager.GetString("welcomenote", resourceCulture);
			}
		}

		internal ResourceStr()
		{
		}
	}
}
