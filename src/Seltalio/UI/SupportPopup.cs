/*
 * Builds a scrollable support screen of labelled diagnostic values and can copy them as text. On
 * the first Open, SetScrollData fills one shared list with section headers and title/data rows
 * from the Add methods, in a fixed section order; later opens reuse those rows unchanged. The
 * nested adapter turns each row into a header cell or a value cell, built from two prefabs.
 * CopyToClipboard writes every non-header row to the device clipboard, one line per row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

using Seltalio.Common;
using Seltalio.Common.Extensions;
using Seltalio.Common.Facebook;
using Seltalio.Common.Plugins.DeviceUtility;
using Seltalio.Common.Timer;
using Seltalio.Common.Utility;

using DG.Tweening;

using UnityEngine;

namespace Seltalio.UI
{
/// <summary>
/// Popup listing device, build and account information for support
/// </summary>
public class SupportPopup : UIPopupI
{
	#region Constants

	/// <summary>
	/// Section header texts, each inserted as a text row ahead of its section's values.
	/// </summary>
	private const string	HEADER_PLUGIN		= "Plugin Information";
	private const string	HEADER_GENERAL		= "General Information";
	private const string	HEADER_DEVICE		= "Device Information";
	private const string	HEADER_TIME			= "Time";
	private const string	HEADER_HARDWARE		= "Hardware";
	private const string	GAME_INFORMATION	= "Game Information";


	#endregion

	#region Fields

	SecretListAdapter		_adapter					= null;
    [SerializeField]
    private                 GameObject              _btnCopyText                = null;
    [SerializeField]
    private                 UILabel                 _btnCopyTextLabel           = null;
    /// <summary>
    /// Single row list shared by the adapter and the clipboard copy. Rows are only ever appended,
    /// never removed, so it is filled once per popup instance.
    /// </summary>
    private                 List<SecretListAdapter
                                .SecretCellObject>  _contentList                = new List<SecretListAdapter.SecretCellObject>();
    /// <summary>
    /// Rebuilt on each copy, so text from an earlier copy is never carried over.
    /// </summary>
    StringBuilder           _infoToBeCopiedToClipboard  = null;
    [SerializeField]
    private                 SecretScreenListCell    _listCell                   = null;
    [SerializeField]
    private                 ScrollView              _listView                   = null;
    [SerializeField]
    private                 UIPanel                 _scrollPanel                = null;
    [SerializeField]
    private                 TextCellSecretScreenList _textCell                  = null;


    #endregion

    #region UI Callbacks

    public override void Open()
    {
        // The anchors are refreshed before the adapter is created because GetContainer sizes every
        // cell to the list view's root panel width.
        _scrollPanel.Update();
        base.Open();

        _listView.rootPanel.UpdateAnchors();

		// A new adapter is made on every open, wrapping the same row list. The rows themselves are
		// only added afterwards, by SetScrollData on the first open.
		_adapter = new SecretListAdapter(_contentList, _listView, _listCell.gameObject, _textCell.gameObject);

		_listView.SetAdapter(_adapter);
        SetScrollData();
    }

    #endregion

    #region Public Methods

    private void AddDeviceData()
    {
        // Each section starts with a header row flagged isTextCell. The adapter shows it with the
        // text-cell prefab, and the clipboard copy skips it.
        _contentList.Add(new SecretListAdapter.SecretCellObject()   {header = HEADER_DEVICE, isTextCell = true});
        _contentList.Add(new SecretListAdapter.SecretCellObject()   {title   = "Device Model",
                                                                     data    = SystemInfo.deviceModel});
        _contentList.Add(new SecretListAdapter.SecretCellObject()   {title   = "Device Name",
                                                                     data    = SystemInfo.deviceName});
        _contentList.Add(new SecretListAdapter.SecretCellObject()   {title   = "Operating System",
                                                                     data    = SystemInfo.operatingSystem});
        _contentList.Add(new SecretListAdapter.SecretCellObject()   {title   = "Device Locale",
                                                                     data    = DeviceUtility.GetLocale()});
        _contentList.Add(new SecretListAdapter.SecretCellObject()   {title   = "System Language",
                                                                     data    = Application.systemLanguage.ToString()});

        // Only Android and iOS get an extra RD or JD row; other platforms show none.
        if(Application.platform == RuntimePlatform.Android)
        {
            // RD reads Yes when a file named su exists in any of the listed system folders.
            _contentList.Add(new SecretListAdapter.SecretCellObject() {title = "RD",
                                                                       data  = CheckForRootedDevice()});
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _contentList.Add(new SecretListAdapter.SecretCellObject() {title = "JD",
                                                                       data  = CheckForJailbrokenDevice()});
        }
    }

    private void AddGameInformation()
    {
        _contentList.Add(new SecretListAdapter.SecretCellObject()   {header = GAME_INFORMATION,
                                                                     isTextCell = true});
        _contentList.Add(new SecretListAdapter.SecretCellObject()   {title = "Quality Settings",
                                                                     data = MobileDeviceManager.CurrentPresetType.ToString()});
    }

    private void AddGeneralData()
    {
        _contentList.Add(new SecretListAdapter.SecretCellObject()   {header = HEADER_GENERAL,
                                                                     isTextCell = true});

        string buildData;
        // Without loaded build data, the version row shows the application version with a note in
        // place of the revision and UTC build time.
        if( BuildData.datasource == null )
        {
            buildData = "{0} - Could not load version data".Populate( Application.version );
        }
        else
        {
            buildData = "{0} - Rev {1} - Built on {2} UTC".Populate( Application.version, BuildData.datasource.svnRevision, BuildData.datasource.timestampUTC );
        }

        _contentList.Add(new SecretListAdapter.SecretCellObject()   {title = "Version",
                                                                     data = buildData});
        _contentList.Add(new SecretListAdapter.SecretCellObject()   {title = "Bundle Version",
                                                                     data = DeviceUtility.GetBundleVersion()});
		// These four IAP rows are constant text.
		_contentList.Add(new SecretListAdapter.SecretCellObject()	{title	 = "IAP Legacy",
																	data = "None" });
		_contentList.Add(new SecretListAdapter.SecretCellObject()	{title  = "IAP Cons",
																	data = "None" });
		_contentList.Add(new SecretListAdapter.SecretCellObject()	{title	 = "IAP Noncons",
																	data = "None" });
		_contentList.Add(new SecretListAdapter.SecretCellObject()	{title	 = "IAP Restore",
																	data = "None" });

    }

    private void AddHardwareData()
    {
        _contentList.Add(new SecretListAdapter.SecretCellObject()   {header = HEADER_HARDWARE,
                                                                     isTextCell = true});
        // SystemInfo reports total memory in megabytes, so a reading of 3072 appears as "3072 MB".
        _contentList.Add(new SecretListAdapter.SecretCellObject()   {title   = "System Total Memory",
                                                                     data    = SystemInfo.systemMemorySize + " MB"});
        _contentList.Add(new SecretListAdapter.SecretCellObject()   {title   = "System Memory Free",
                                                                     data    = GetCurrentFreeMemory()});
        _contentList.Add(new SecretListAdapter.SecretCellObject()   {title   = "CPU",
                                                                     data    = SystemInfo.processorType});
        _contentList.Add(new SecretListAdapter.SecretCellObject()   {title   = "GPU",
                                                                     data    = SystemInfo.graphicsDeviceName});
        _contentList.Add(new SecretListAdapter.SecretCellObject()   {title   = "Screen DPI",
                                                                     data    = GetScreenDPI()});
    }

    private void AddPluginData()
    {
        _contentList.Add(new SecretListAdapter.SecretCellObject()   {header = HEADER_PLUGIN,
                                                                     isTextCell = true});
        _contentList.Add(new SecretListAdapter.SecretCellObject()   {title = "Facebook ID",
                                                                     data = GetFacebookID()});
    }

    private void AddTimeData()
    {
        _contentList.Add(new SecretListAdapter.SecretCellObject()   {header = HEADER_TIME,
                                                                     isTextCell = true});
        _contentList.Add(new SecretListAdapter.SecretCellObject()   {title   = "Device Timezone",
                                                                     data    = GetTimezone()});
        // Uses the current culture's default format, so this text varies with the device locale.
        _contentList.Add(new SecretListAdapter.SecretCellObject()   {title   = "Device Time",
                                                                     data    = DateTime.Now.ToString()});
    }

    /// <summary>
    /// Reports "Yes" only when /bin/bash exists.
    /// </summary>
    private string CheckForJailbrokenDevice()
    {
        bool isJailbroken = File.Exists("/bin/bash") || Directory.Exists("/bin/bash");
        return isJailbroken ? "Yes" : "No";
    }

    private string CheckForRootedDevice()
    {
        bool isRooted = false;
        string path1 = "/system/bin/";
        string path2 = "/system/xbin/";
        string path3 = "/data/local/xbin/";
        string path4 = "/data/local/bin/";
        string path5 = "/system/sd/xbin/";
        string path6 = "/system/bin/failsafe/";
        string path7 = "/data/local/";
        string path8 = "/sbin/";

        // Looks for a file named su in eight folders; the short-circuiting || stops at the first
        // hit. Directories named su are not checked.
        if (File.Exists(path1 + "su") ||
            File.Exists(path2 + "su") ||
            File.Exists(path3 + "su") ||
            File.Exists(path4 + "su") ||
            File.Exists(path5 + "su") ||
            File.Exists(path6 + "su") ||
            File.Exists(path7 + "su") ||
            File.Exists(path8 + "su"))
        {
            isRooted = true;
        }

        return isRooted ? "Yes" : "No";
    }

	public void CopyToClipboard()
	{
        // Only title/data rows are copied. For example, a row titled CPU with data X becomes the
        // line "CPU: X" followed by the platform newline.
        _infoToBeCopiedToClipboard = new StringBuilder();
		foreach(SecretListAdapter.SecretCellObject item in _contentList)
		{
			if(!item.isTextCell)
			{
                _infoToBeCopiedToClipboard.Append(item.title + ": " + item.data + Environment.NewLine);
			}
		}

        DeviceUtility.SetDeviceClipBoard(_infoToBeCopiedToClipboard.ToString());

        // The button's collider is turned off so it cannot be tapped again until the delayed
        // callback turns it back on one second later.
        _btnCopyText.GetComponent<Collider>().enabled = false;
        // The label color is saved before tweening so the delayed callback can fade back to it.
        // Meanwhile the label fades to yellow over one second and shows the confirmation text.
        Color oldColor = _btnCopyTextLabel.color;
        DOTween.To(() => _btnCopyTextLabel.color, value => _btnCopyTextLabel.color = value, Color.yellow, 1f);
        _btnCopyTextLabel.text = "Text Copied";
        // After one second, the label text and collider are restored and a second one-second tween
        // returns the color, so the whole feedback lasts about two seconds.
        Timer.ExecuteWithDelay(1f, () =>
        {
            _btnCopyTextLabel.text = "Copy";
            _btnCopyText.GetComponent<Collider>().enabled = true;
            DOTween.To(() => _btnCopyTextLabel.color, value => _btnCopyTextLabel.color = value, oldColor, 1f);
        });
	}

    private string GetCurrentFreeMemory()
    {
        // A zero reading is shown as Unknown rather than "0 MB".
        int freeMemory = DeviceUtility.GetDeviceFreeMemory();
        return freeMemory != 0 ? freeMemory + " MB" : "Unknown";
    }

    private string GetFacebookID()
    {
        // All three checks must pass. Being logged in without a loaded profile also falls back to
        // the message.
        if(FacebookPlugin.isLoggedIn && FacebookPlugin.instance != null && FacebookPlugin.instance.profile != null)
        {
            return FacebookPlugin.instance.profile.userID;
        }

        return "Not logged in to Facebook";
    }

    private string GetScreenDPI()
    {
        // A zero or negative DPI reading is reported as Unknown.
        if(Screen.dpi <= 0f)
        {
            return "Unknown";
        }

        // Invariant culture keeps a dot as the decimal separator on every device locale, so a
        // reading of 326.5 gives "326.5 DPI".
        return Screen.dpi.ToString(CultureInfo.InvariantCulture) + " DPI";
    }

    private string GetTimezone()
    {
        // Only positive offsets get an explicit plus sign; negative ones carry their own minus
        // from the number. So +2 hours gives GMT+02:00, -5 gives GMT-05:00 and zero gives
        // GMT00:00. The minutes are always written as :00.
        double offsetHours = TimeUtility.GetCurrentTimeZoneUTCOffset(DateTime.Now).TotalHours;
        if(offsetHours > 0d)
        {
            return "GMT+" + offsetHours.ToString("00") + ":00";
        }

        return "GMT" + offsetHours.ToString("00") + ":00";
    }

    private void SetScrollData()
    {
        // The list is only filled while empty, so reopening does not duplicate rows. Values such
        // as Device Time and free memory are therefore the ones read on the first open. The call
        // order fixes the on-screen section order: plugin, general, device, time, hardware, game.
        if(_contentList.Count == 0)
        {
            AddPluginData();
            AddGeneralData();
            AddDeviceData();
            AddTimeData();
            AddHardwareData();
            AddGameInformation();
            _listView.SetSelection(0);
        }
    }

    #endregion

    #region Child Classes

    public class SecretListAdapter : ArrayAdapter<SecretListAdapter.SecretCellObject>
    {
        #region Constants

        /// <summary>
        /// Model type ids returned by GetModelType: 1 for value rows from the value-cell prefab, 2
        /// for header rows from the text-cell prefab.
        /// </summary>
        private const int					SECRET_CELL						= 1;
        private const int					TEXT_CELL						= 2;

        #endregion

        #region Fields

        private GameObject					secretCellPrefab				= null;
        private ScrollView					secretScroll					= null;
        private GameObject					textCellPrefab					= null;

        #endregion

        #region Constructors

        public SecretListAdapter(List<SecretCellObject> secretList, ScrollView secretScrollT, GameObject secretCell, GameObject textCellT) : base(secretList)
        {
            secretCellPrefab = secretCell;
            textCellPrefab = textCellT;
            secretScroll = secretScrollT;
        }

        #endregion

        #region Overriden Methods

        /// <summary>
        /// Returns the container.
        /// </summary>
        /// <param name="container">The container to be populated. It is null when the method is called first.</param>
        /// <param name="dataIndex">The data which will be used to populate the container.</param>
        public override Container GetContainer(Container container, int dataIndex, bool isMeasurePass = false)
        {
            // The row is read here to choose a prefab and read again below at the same index to
            // fill the cell.
            SecretCellObject cell = GetItem(dataIndex);
        
            // A null container means a new one must be built. The prefab follows the row's
            // isTextCell flag, the width is set to the scroll view's root panel width, and the
            // cell script is stored in tag so later fills can reach it without another component
            // lookup.
            if(container == null)
            {
                if(!cell.isTextCell)
                {
                    container = new Container(secretCellPrefab);
                    container.model.GetComponent<UIWidget>().width = (int)secretScroll.rootPanel.width;
                    SecretScreenListCell script = container.model.GetComponent<SecretScreenListCell>();
                    container.tag = script;
                }

                if(cell.isTextCell)
                {
                    container = new Container(textCellPrefab);
                    container.model.GetComponent<UIWidget>().width = (int)secretScroll.rootPanel.width;
                    TextCellSecretScreenList script = container.model.GetComponent<TextCellSecretScreenList>();
                    container.tag = script;
                }
            }

        	// Filling runs for new and passed-in containers alike. A passed-in container must
        	// carry the script type matching this row, or the cast fails.
        	if(!cell.isTextCell)
        	{
                SecretCellObject item       = GetItem(dataIndex);
                SecretScreenListCell script = (SecretScreenListCell) container.tag;
                script.SetCell(item.title, item.data);
        	}
        	else
        	{
                SecretCellObject item       = GetItem(dataIndex);
                TextCellSecretScreenList script = (TextCellSecretScreenList) container.tag;
                script.SetCell(item.header);
        	}

        	return container;
        }

        /// <summary>
        /// Returns the container type according to the index.
        /// </summary>
        public override int GetModelType(int index) {
        	// Header rows report TEXT_CELL; all other rows report SECRET_CELL.
        	if(GetItem(index).isTextCell)
        	{
        		return TEXT_CELL;
        	}
        	else
        	{
        		return SECRET_CELL;
        	}
        }

        #endregion

        public class SecretCellObject
        {
            #region Fields

            /// <summary>
            /// isTextCell marks a header row, which shows only header; other rows show title and
            /// data. All strings start empty rather than null, so an unset field adds an empty part
            /// to the copied text.
            /// </summary>
            public bool		isTextCell				= false;
            public string	data					= string.Empty;
            public string	header					= string.Empty;
            public string	title					= string.Empty;

            #endregion

        }
    }

    #endregion
}
}
