/*
 * Data-contract entities and typed collections for sites, themes, forms and solutions, exchanged
 * through serialization. Most of the types only hold properties. The site and theme collections
 * have add helpers that skip any item whose Id is already in the list. ThemeIdentity's Id getter
 * can look up a missing id from the form service by Name. Its serialization callbacks restore
 * defaults before it is read and switch that lookup off before it is written.
 */
using DalsaTix.Common;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Skins;
using DalsaTix.FormsServer.Common.Deployer;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
	#region [ SiteIdentityCollection ]
	public class SiteIdentityCollection : BaseCollection<SiteIdentity>
	{
		/// <summary>
		/// Ignores a null argument and does a linear search on Id, so each call costs one pass over
		/// the list. Example: adding sites with Ids A, B, A to an empty collection leaves A, B.
		/// </summary>
		public void AddUniqueSite(SiteIdentity siteIdentity)
		{
			if (siteIdentity != null)
			{
				// The match is by Id alone, so a second site with the same Id but other details is
				// dropped and the first one is kept.
				SiteIdentity tempSite = this.Find(delegate(SiteIdentity site) { return site.Id == siteIdentity.Id; });
				if (tempSite == null)
				{
					this.Add(siteIdentity);
				}
			}
		}

		/// <summary>
		/// Routes each item through AddUniqueSite, so duplicates inside the incoming collection are
		/// also dropped. Later copies are checked against items added earlier in the same loop.
		/// </summary>
		public void AddUniqueRange(SiteIdentityCollection siteIdentities)
		{
			if (siteIdentities != null && siteIdentities.Count > 0)
			{
				foreach (SiteIdentity site in siteIdentities)
				{
					this.AddUniqueSite(site);
				}
			}
		}
	}
	#endregion

	[DataContract]
	public class ThemeIdentity
	{
		/// <summary>
		/// Holds the id; it is read directly where a remote lookup must be avoided, as in ToString.
		/// </summary>
		private string id = String.Empty;

		#region [ Contructor ]
		public ThemeIdentity()
		{
			this.Initialize();
		}

		/// <summary>
		/// The field initializers still set automaticallyPopulate to true, so an instance built
		/// with an empty id can still trigger the lookup.
		/// </summary>
		public ThemeIdentity(string id)
		{
			this.Id = id;
		}
		#endregion

		[DataMember]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ThemeIdentity",
			Justification = "This is required for logging")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate",
			Justification = "This is required for logging")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters",
			MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)",
			Justification = "This is required for logging")]
		public string Id
		{
			get
			{
				// Reading Id can make a remote call. It only happens when lookup is on, no id is
				// held yet and a Name exists to look up by.
				if (this.automaticallyPopulate && String.IsNullOrEmpty(this.id) && !String.IsNullOrEmpty(this.Name))
				{
					Logger.LogMessage("ThemeIdentity.Id - get Id via automaticallyPopulate", LogCategory.Trace);
                    // A new channel factory is created and disposed on every lookup; nothing is
                    // reused between calls.
                    using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                    {
						IFormService channel = factory.CreateChannel();
						ThemeIdentity theme = channel.GetThemeIdentity(GlobalSettings.SystemSessionId, this);

                        // The result is cached only when the service returns a theme. If it
                        // returns null, or a theme with an empty id, the next read repeats the
                        // remote call.
                        if (theme != null)
                        {
                            id = theme.id;
                        }
                    }
				}

				return this.id;
			}
			set
			{
				this.id = value;
			}
		}

		/// <summary>
		/// Not a DataMember, so it never travels with the data; its value on each side comes from
		/// the callbacks below.
		/// </summary>
		private bool automaticallyPopulate = true;

		public bool AutomaticallyPopulate
		{
			get
			{
				return automaticallyPopulate;
			}
			set
			{
				automaticallyPopulate = value;
			}
		}

		[DataMember]
		public string Name
		{
			get;
			set;
		}

		[DataMember]
		public string Description
		{
			get;
			set;
		}

		/// <summary>
		/// Uses the field rather than the Id property, so formatting the object never triggers the
		/// service lookup.
		/// </summary>
		public override string ToString()
		{
			return String.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, Description:{2}, AutomaticallyPopulate:{3}",
				this.id, this.Name, this.Description, this.AutomaticallyPopulate);
		}

		private void Initialize()
		{
			this.id = String.Empty;
			this.automaticallyPopulate = true;
		}

		/// <summary>
		/// The data contract serializer does not run constructors or field initializers. Initialize
		/// restores the empty id and re-enables lookup before the serialized members are applied.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}

		/// <summary>
		/// Runs before members are read for output, so reading Id during serialization makes no
		/// service call. The flag is not turned back on afterwards, so this instance no longer
		/// auto-populates.
		/// </summary>
		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
			this.automaticallyPopulate = false;
		}
	}

	#region [ InitializationVarsCollection ]
	[CollectionDataContract]
	public class InitializationVarsCollection : BaseCollection<InitializationVar>
	{
	}
	#endregion

	#region [ DeployerEntityCollection ]
	[CollectionDataContract]
	public class DeployerEntityCollection : BaseCollection<DeployerEntity>
	{
	}
	#endregion

	#region [ DisplayRuleCollection ]
	[CollectionDataContract]
	public class DisplayRuleCollection : BaseCollection<DisplayRule>
	{
	}
	#endregion

	#region [ DisplaySetting ]
	[DataContract]
	public class DisplaySetting
	{
		[DataMember]
		public string Id { get; set; }
		[DataMember]
		public DisplayRuleSetting Setting { get; set; }
		[DataMember]
		public FormControlType ControlType { get; set; }
	}
	#endregion

	#region [ DisplaySettingCollection ]
	[CollectionDataContract]
	public class DisplaySettingCollection : BaseCollection<DisplaySetting>
	{
	}
	#endregion

	#region [ LanguageCollection ]
	public class SiteLanguageCollection : BaseCollection<SiteLanguage>
	{
	}
	#endregion

	#region [ FormsType ]
	[DataContract]
	public class FormsType
	{
		[DataMember]
		public string Id { get; set; }
		[DataMember]
		public string Name { get; set; }
		[DataMember]
		public string AssemblyId { get; set; }
		[DataMember]
		public string AssemblyClassName { get; set; }
		[DataMember]
		public short AssemblyLoadType { get; set; }
	}
	#endregion

	#region [ FormTypeCollection ]
	public class FormTypeCollection : BaseCollection<FormsType>
	{
	}
	#endregion

	#region [ NavigationItemCollection ]
	public class NavigationItemCollection : BaseCollection<NavigationItem>
	{
	}

	#endregion

	#region [ SolutionEntity ]
	[DataContract]
	public class SolutionEntity
	{
		[DataMember]
		public int SolutionId { get; set; }
		[DataMember]
		public string SolutionName { get; set; }
		[DataMember]
		public string WorkingDirectory { get; set; }
		[DataMember]
		public string DeployDirectory { get; set; }
		[DataMember]
		public int TemplateId { get; set; }
		[DataMember]
		public FormCollection Forms { get; set; }
		[DataMember]
		public string HeaderText { get; set; }
		[DataMember]
		public string HeaderImageLocation { get; set; }
		[DataMember]
		public int HeaderImageWidth { get; set; }
		[DataMember]
		public int HeaderHeight { get; set; }
		[DataMember]
		public bool HeaderUseText { get; set; }
		[DataMember]
		public bool HeaderUseImage { get; set; }
		[DataMember]
		public string HeaderImageAlign { get; set; }
		[DataMember]
		public string HeaderTextAlign { get; set; }
		[DataMember]
		public string HeaderFont { get; set; }
		[DataMember]
		public int HeaderFontSize { get; set; }
		[DataMember]
		public string HeaderFontStyle { get; set; }
		[DataMember]
		public bool HeaderFontStrike { get; set; }
		[DataMember]
		public bool HeaderFontULine { get; set; }
		[DataMember]
		public string HeaderForm { get; set; }
		[DataMember]
		public bool AjaxEnabled { get; set; }
		[DataMember]
		public string CssFileName { get; set; }
		[DataMember]
		public int HeaderWidthType { get; set; }
		[DataMember]
		public SolutionSettings Settings { get; set; }
		[DataMember]
		public string MenuDetails { get; set; }
		[DataMember]
		public string LastModifiedUser { get; set; }
		[DataMember]
		public DateTime LastModifiedDate { get; set; }
		[DataMember]
		public SolutionVariableCollection Variables { get; set; }
		[DataMember]
		public NavigationItemCollection NavigationMenus { get; set; }
		/// <summary>
		/// Nothing fills the collection by default, so it may be null; IsLanguageExists allows for
		/// that.
		/// </summary>
		private SiteLanguageCollection solutionLanguages;
		[DataMember]
		public SiteLanguageCollection SolutionLanguages
		{
			get { return solutionLanguages; }
			set { solutionLanguages = value; }
		}

		/// <summary>
		/// Returns false when no languages are set. Otherwise it returns true at the first entry
		/// whose Language equals the argument under ==.
		/// </summary>
		public bool IsLanguageExists(string language)
		{
			if (SolutionLanguages != null)
			{
				foreach (SiteLanguage lang in SolutionLanguages)
				{
					if (lang.Language == language)
						return true;
				}
			}

			return false;
		}

		private ResourceRefEntity lockedBy;
		[DataMember]
		public ResourceRefEntity LockedBy
		{
			get { return lockedBy; }
			set { lockedBy = value; }
		}

		private bool overwrite;
		[DataMember]
		public bool Overwrite
		{
			get { return overwrite; }
			set { overwrite = value; }
		}
	}
	#endregion

	#region [ SolutionEntityCollection ]
	public class SolutionEntityCollection : BaseCollection<SolutionEntity>
	{
	}
	#endregion

	#region [ SolutionVariableCollection ]
	public class SolutionVariableCollection : BaseCollection<SolutionVariable>
	{
	}
	#endregion

	#region [ Style ]
	[DataContract]
	public class Style
	{
		[DataMember]
		public string Id { get; set; }
		[DataMember]
		public string Name { get; set; }
	}
	#endregion

	#region [ StyleCollection ]
	public class StyleCollection : BaseCollection<Style>
	{
	}
	#endregion

	#region [ SubFormTypeCollection ]
	[CollectionDataContract]
	public class SubFormTypeCollection : BaseCollection<SubFormType>
	{
	}
	#endregion

	#region [ TemplateCollection ]
	public class TemplateCollection : BaseCollection<Template>
	{
	}
	#endregion

	#region [ ThemeCollection ]
	public class ThemeCollection : BaseCollection<Theme>
	{
		#region [ Add Method ]
		public void AddUniqueTheme(Theme theme)
		{
			// Compares through the ThemeIdentity.Id getter on both sides, so each comparison may
			// run the service lookup for a theme whose id is still empty.
			Theme tempTheme = this.Find(delegate(Theme themeItem) { return themeItem.ThemeIdentity.Id == theme.ThemeIdentity.Id; });

			if (tempTheme == null)
			{
				this.Add(theme);
			}
		}

		/// <summary>
		/// Each theme goes through AddUniqueTheme, so repeated Ids within the input collapse to the
		/// first occurrence. A null or empty argument changes nothing.
		/// </summary>
		public void AddUniqueRange(ThemeCollection themes)
		{
			if (themes != null && themes.Count > 0)
			{
				foreach (Theme theme in themes)
				{
					this.AddUniqueTheme(theme);
				}
			}
		}
		#endregion
    }
	#endregion
}
