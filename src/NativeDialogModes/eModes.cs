/*
 * Names two dialog modes, valued 0 and 1 by declaration order.
 */
using UnityEngine;

namespace NativeDialogModes {
	public enum eModes {
		WEBVIEW_DIALOG_MODE,
		FAST_APP_SWITCH_SHARE_DIALOG
	}
}
