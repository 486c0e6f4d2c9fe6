/*
 * Provides an installer wizard page that collects a cache server's host and port, plus a cache
 * name for NCache, and stores them in the shared ConfigurationEntity. The host takes the content
 * panel from GetPanel. When that panel's Enabled state changes, the labels and the cache-name
 * field are switched to suit the chosen CacheType. OnNext checks the input and writes it into
 * installData.CacheConfigEntity. It then asks AgilityCommon to reach the server and returns
 * MoveToNextPanel only if every check passes; otherwise it shows a message and returns null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
  public class CacheConfigurationPanel : Form, IDialogComponent
  {
    /// <summary>
    /// Given by the caller; its CacheType selects the required fields and checks, and OnNext fills
    /// its CacheConfigEntity.
    /// </summary>
    private ConfigurationEntity installData;
    private IContainer components;
    private Panel contentPanel;
    private GroupBox ncacheGroup;
    private Label lblCacheName;
    private Label portLabel;
    private TextBox txtPort;
    private Label serverLabel;
    private TextBox txtServerName;
    private Label lblCachetext;
    private Label lblCacheBannerText;
    private TextBox txtCacheName;

    public CacheConfigurationPanel( ConfigurationEntity installData )
    {
      this.InitializeComponent();
      this.installData = installData;
      // Prefills the host with this machine's fully qualified name, which the user may overwrite.
      this.txtServerName.Text = AgilityCommon.GetFullyQualifiedDomainName();
    }

    public string OnNext()
    {
      if ( string.IsNullOrEmpty( this.txtServerName.Text ) || string.IsNullOrEmpty( this.txtPort.Text ) )
      {
        MessageBox.Show( ResourceHelper.GetText( Constants.ResourceFileName, "DATA_ERROR_HOST_PORT" ), ResourceHelper.GetText( Constants.ResourceFileName, "VALIDATE_ERROR" ) );
        return ( string ) null;
      }
      if ( this.installData.CacheType == DalsaTix.Common.CacheType.NCache && string.IsNullOrEmpty( this.txtCacheName.Text ) )
      {
        MessageBox.Show( ResourceHelper.GetText( Constants.ResourceFileName, "DATA_ERROR_CACHE_NAME" ), ResourceHelper.GetText( Constants.ResourceFileName, "VALIDATE_ERROR" ) );
        return ( string ) null;
      }
      int portNumber;
      // Uses invariant-culture integer parsing, so "6379" passes, while "63a9" or a value past
      // Int32 range such as "9999999999" fails and shows the host/port message.
      if ( !int.TryParse( this.txtPort.Text, NumberStyles.Integer, ( IFormatProvider ) CultureInfo.InvariantCulture, out portNumber ) )
      {
        MessageBox.Show( ResourceHelper.GetText( Constants.ResourceFileName, "DATA_ERROR_HOST_PORT" ), ResourceHelper.GetText( Constants.ResourceFileName, "VALIDATE_ERROR" ) );
        return ( string ) null;
      }
      // The values are stored before the server probe, so they stay in the entity even when a
      // probe below rejects the page.
      this.installData.CacheConfigEntity.ServerName = this.txtServerName.Text;
      this.installData.CacheConfigEntity.PortNumber = portNumber;
      this.installData.CacheConfigEntity.CacheName = this.txtCacheName.Text;
      if ( this.installData.CacheType == DalsaTix.Common.CacheType.Redis && !AgilityCommon.GetRedisCache( this.installData.CacheConfigEntity ) )
      {
        MessageBox.Show( ResourceHelper.GetText( Constants.ResourceFileName, "REDISSERVICE_NOT_EXISTS" ), ResourceHelper.GetText( Constants.ResourceFileName, "TALDERO_CAPTION" ) );
        return ( string ) null;
      }
      // Only the NCache probe is guarded; a FileNotFoundException from it is reported as a missing
      // NCache client.
      try
      {
        if ( this.installData.CacheType == DalsaTix.Common.CacheType.NCache && !AgilityCommon.GetNCache( this.installData.CacheConfigEntity ) )
        {
          MessageBox.Show( string.Format( ResourceHelper.GetText( Constants.ResourceFileName, "NCACHESERVICE_NOT_EXISTS" ) , ( object ) this.txtCacheName.Text ), ResourceHelper.GetText( Constants.ResourceFileName, "TALDERO_CAPTION" ) );
          return ( string ) null;
        }
      }
      catch ( System.IO.FileNotFoundException )
      {
        MessageBox.Show( ResourceHelper.GetText( Constants.ResourceFileName, "NCACHE_CLIENT_INSTALLATION_NOT_EXISTS" ), ResourceHelper.GetText( Constants.ResourceFileName, "TALDERO_CAPTION" ) );
        return ( string ) null;
      }
      return Constants.MoveToNextPanel;
    }

    public string OnBack()
    {
      return Constants.MoveBackAPanel;
    }

    public string OnCancel()
    {
      return ( string ) null;
    }

    public Panel GetPanel()
    {
      return this.contentPanel;
    }

    /// <summary>
    /// Needs a sibling control named "BackButton" in the panel's parent; if none exists, the string
    /// indexer yields null and this line throws. For Redis, the name field is hidden and emptied,
    /// so OnNext skips the name check and stores an empty CacheName. Other cache types leave the
    /// labels unchanged.
    /// </summary>
    private void ContentPanel_EnabledChanged( object sender, EventArgs e )
    {
      this.contentPanel.Parent.Controls[ "BackButton" ].Visible = true;
      if ( this.installData.CacheType == DalsaTix.Common.CacheType.NCache )
      {
        this.lblCachetext.Text = ResourceHelper.GetText( Constants.ResourceFileName, "NCACHE_TEXT" );
        this.lblCacheBannerText.Text = string.Format( ( IFormatProvider ) CultureInfo.InvariantCulture, ResourceHelper.GetText( Constants.ResourceFileName, "CACHE_BANNER_TEXT" ), ( object ) this.installData.CacheType.ToString() );
        this.lblCacheName.Show();
        this.txtCacheName.Show();
      }
      if ( this.installData.CacheType != DalsaTix.Common.CacheType.Redis )
        return;
      this.lblCachetext.Text = ResourceHelper.GetText( Constants.ResourceFileName, "REDISLABEL_TEXT" );
      this.lblCacheBannerText.Text = string.Format( ( IFormatProvider ) CultureInfo.InvariantCulture, ResourceHelper.GetText( Constants.ResourceFileName, "CACHE_BANNER_TEXT" ), ( object ) this.installData.CacheType.ToString() );
      this.txtCacheName.Hide();
      this.lblCacheName.Hide();
      this.txtCacheName.Text = string.Empty;
    }

    protected override void Dispose( bool disposing )
    {
      // Releases the components container, if one was created, before the base form disposes its
      // controls.
      if ( disposing && this.components != null )
        this.components.Dispose();
      base.Dispose( disposing );
    }

    /// <summary>
    /// Creates the controls and applies layout and text from the form's resources. It also attaches
    /// the EnabledChanged handler that adapts the page to the cache type.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager componentResourceManager = new ComponentResourceManager( typeof ( CacheConfigurationPanel ) );
      this.contentPanel = new Panel();
      this.ncacheGroup = new GroupBox();
      this.txtCacheName = new TextBox();
      this.lblCacheName = new Label();
      this.portLabel = new Label();
      this.txtPort = new TextBox();
      this.serverLabel = new Label();
      this.txtServerName = new TextBox();
      this.lblCachetext = new Label();
      this.lblCacheBannerText = new Label();
      this.contentPanel.SuspendLayout();
      this.ncacheGroup.SuspendLayout();
      this.SuspendLayout();
      componentResourceManager.ApplyResources( ( object ) this.contentPanel, "contentPanel" );
      this.contentPanel.BackColor = Color.Transparent;
      this.contentPanel.Controls.Add( ( Control ) this.ncacheGroup );
      this.contentPanel.Controls.Add( ( Control ) this.lblCachetext );
      this.contentPanel.Controls.Add( ( Control ) this.lblCacheBannerText );
      this.contentPanel.Name = "contentPanel";
      this.contentPanel.EnabledChanged += new EventHandler( this.ContentPanel_EnabledChanged );
      componentResourceManager.ApplyResources( ( object ) this.ncacheGroup, "ncacheGroup" );
      this.ncacheGroup.Controls.Add( ( Control ) this.txtCacheName );
      this.ncacheGroup.Controls.Add( ( Control ) this.lblCacheName );
      this.ncacheGroup.Controls.Add( ( Control ) this.portLabel );
      this.ncacheGroup.Controls.Add( ( Control ) this.txtPort );
      this.ncacheGroup.Controls.Add( ( Control ) this.serverLabel );
      this.ncacheGroup.Controls.Add( ( Control ) this.txtServerName );
      this.ncacheGroup.Name = "ncacheGroup";
      this.ncacheGroup.TabStop = false;
      componentResourceManager.ApplyResources( ( object ) this.txtCacheName, "txtCacheName" );
      this.txtCacheName.BorderStyle = BorderStyle.FixedSingle;
      this.txtCacheName.Name = "txtCacheName";
      componentResourceManager.ApplyResources( ( object ) this.lblCacheName, "lblCacheName" );
      this.lblCacheName.Name = "lblCacheName";
      componentResourceManager.ApplyResources( ( object ) this.portLabel, "portLabel" );
      this.portLabel.Name = "portLabel";
      componentResourceManager.ApplyResources( ( object ) this.txtPort, "txtPort" );
      this.txtPort.BorderStyle = BorderStyle.FixedSingle;
      this.txtPort.Name = "txtPort";
      componentResourceManager.ApplyResources( ( object ) this.serverLabel, "serverLabel" );
      this.serverLabel.Name = "serverLabel";
      componentResourceManager.ApplyResources( ( object ) this.txtServerName, "txtServerName" );
      this.txtServerName.BorderStyle = BorderStyle.FixedSingle;
      this.txtServerName.Name = "txtServerName";
      componentResourceManager.ApplyResources( ( object ) this.lblCachetext, "lblCachetext" );
      this.lblCachetext.Name = "lblCachetext";
      componentResourceManager.ApplyResources( ( object ) this.lblCacheBannerText, "lblCacheBannerText" );
      this.lblCacheBannerText.BackColor = Color.WhiteSmoke;
      this.lblCacheBannerText.FlatStyle = FlatStyle.Flat;
      this.lblCacheBannerText.ForeColor = Color.FromArgb( 74, 84, 85 );
      this.lblCacheBannerText.Name = "lblCacheBannerText";
      componentResourceManager.ApplyResources( ( object ) this, "$this" );
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add( ( Control ) this.contentPanel );
      this.Name = "CacheConfigurationPanel";
      this.contentPanel.ResumeLayout( false );
      this.ncacheGroup.ResumeLayout( false );
      this.ncacheGroup.PerformLayout();
      this.ResumeLayout( false );
    }
  }
}
