/*
 * Keeps one saved float total per service ID and raises checkpoint notifications when that total
 * changes. The component wraps two serializable parts. The data part checks each gain or loss
 * against a direction rule and a sign bound, then stores and saves the new total. The notification
 * part compares the new total with the configured checkpoints and calls a receiver. Checkpoints
 * are checked only after a change is accepted.
 */
using UnityEngine;
using System;

public class AccountingSystem : MonoBehaviour {

	[Serializable]
	public class DataManagementSubSys {
		
		[Serializable]
		public enum kAccountingSystemDataModificationSetting { kDataModificationTwoWay = 0, kDataModificationIncremental = 1, kDataModificationDecremental = 2 };
		
		[Serializable]
		public enum kAccountingSystemDataBoundsSetting { kDataBoundsUniversal = 0, kDataBoundsPositive = 1, kDataBoundsNegative = 2 };
		
		[HideInInspector]
		public string currentAccountingServiceID;
		
		public kAccountingSystemDataModificationSetting dataModification = kAccountingSystemDataModificationSetting.kDataModificationTwoWay;
		public kAccountingSystemDataBoundsSetting dataBounds = kAccountingSystemDataBoundsSetting.kDataBoundsUniversal;
		
		private float accountedValue = 0.0f;
		
		private string dataManagementSavePrefix = "DM_SUB_";
		
		private void SaveData() {
			
			GameState.instance.SaveData(dataManagementSavePrefix + currentAccountingServiceID, accountedValue);
			
		}
		
		public void LoadData() {
			
			// Reads back under the same key SaveData writes, passing 0 as the fallback value.
			GameState.instance.LoadData(dataManagementSavePrefix + currentAccountingServiceID, out accountedValue, 0.0f);
			
		}
		
		public bool ValueGained(float valueGained)
		{
			if(CheckValueModificationValidity(valueGained) == false) {
				return false;	
			}
			
			accountedValue += valueGained;
			
			SaveData();
			
			return true;
		}
		
		public bool ValueLost(float valueLost)
		{
			// The loss is negated so the check sees the signed change; for example, ValueLost(3)
			// is checked as -3.
			if(CheckValueModificationValidity((-1.0f)*valueLost) == false) {
				return false;	
			}
			
			accountedValue -= valueLost;
			
			SaveData();
			
			return true;
		}
		
		public float GetCurrentValue()
		{	
			return accountedValue;
		}
		
		/// <summary>
		/// Returns true only if both the direction rule and the bound accept total plus change. A
		/// zero change fails both Incremental and Decremental. The sums are float, so a small
		/// change can vanish: at a total of 100000000, adding 1 still gives 100000000, and
		/// Incremental rejects it.
		/// </summary>
		private bool CheckValueModificationValidity(float valueModification)
		{
			
			switch(dataModification) {
				case kAccountingSystemDataModificationSetting.kDataModificationDecremental: {
					
					if(accountedValue + valueModification >= accountedValue) { return false; }
					
					break;
					
				}
				case kAccountingSystemDataModificationSetting.kDataModificationIncremental: {
					
					if(accountedValue + valueModification <= accountedValue) { return false; }
					
					break;
					
				}
				case kAccountingSystemDataModificationSetting.kDataModificationTwoWay: {
					
					break;
					
				}
			}
			
			
			// With Positive and a total of 2, a change of -5 gives -3 and is rejected, while -2
			// gives exactly 0 and passes.
			switch(dataBounds) {
				case kAccountingSystemDataBoundsSetting.kDataBoundsNegative: {
					
					if(accountedValue + valueModification > 0.0f) { return false; }
					
					break;
					
				}
				case kAccountingSystemDataBoundsSetting.kDataBoundsPositive: {
					
					if(accountedValue + valueModification < 0.0f) { return false; }
					
					break;
					
				}
				case kAccountingSystemDataBoundsSetting.kDataBoundsUniversal: {
					
					break;					
					
				}
				
			}
			
			return true;
		}
		
	}
	
	[Serializable]
	public class NotificationSubSys {
	 
		[Serializable]
		public enum kAccountingSystemNotificationSetting { kAccountingNotifyOnce = 0, kAccountingNotifyRepeated = 1 };
		
		[Serializable]
		public enum kAccountingSystemNotificationRequirement { kAccountingNotifyRequirementMore = 0, kAccountingNotifyRequirementLess = 1, kAccountingNotifyRequirementEqual = 2 };
		
		[Serializable]
		public class CheckpointClass {
		
			 public float checkpointValue = 0f;
			 /// <summary>
			 /// This flag is set only under the Once setting, and a flagged checkpoint is skipped
			 /// until ResetCheckpoints clears it.
			 /// </summary>
			 public bool notified = false;
			 public string id;
			 public kAccountingSystemNotificationRequirement requirement = kAccountingSystemNotificationRequirement.kAccountingNotifyRequirementMore;
			
		}	
		
		public interface IAccountingNotificationReceiver {
	        
			void NotificationReceived(string notificationID);
		
		};
		
		public CheckpointClass[] checkpoints;
		 
		[HideInInspector]
		public string currentAccountingServiceID;
		
		public IAccountingNotificationReceiver notificationReceiver = null;
		
		public kAccountingSystemNotificationSetting notificationSetting = kAccountingSystemNotificationSetting.kAccountingNotifyOnce;
		
		private string notificationSavePrefix = "NS_SUB_";
		
		private void SaveCheckpoints() {
			
			if(checkpoints.Length == 0) { return; }
			
			// Flags are stored as 0 or 1 by array index, so reordering checkpoints in the
			// Inspector makes the saved flags apply to different checkpoints.
			var conversionArray = new int[checkpoints.Length];
			
			for(int i = 0; i < checkpoints.Length; i++) {
			
				conversionArray[i] = Convert.ToInt32(checkpoints[i].notified);
			
			}
			
			GameState.instance.SaveData(notificationSavePrefix + currentAccountingServiceID, conversionArray);
			
		}
		
		public void LoadCheckpoints() {
			
			if(checkpoints.Length == 0) { return; }
			
			var conversionArray = new int[checkpoints.Length];
			
			// Requests checkpoints.Length entries with 0 as the default, then converts each entry
			// back to a bool by index.
			GameState.instance.LoadData(notificationSavePrefix + currentAccountingServiceID, out conversionArray, 0, checkpoints.Length);
			
			for(int i = 0; i < checkpoints.Length; i++) {
				
				checkpoints[i].notified = Convert.ToBoolean(conversionArray[i]);
			
			}
			
		}
		
		/// <summary>
		/// Tests each unflagged checkpoint against the new total, and Equal uses exact float
		/// equality. Under Repeated the flag is never set, so a checkpoint fires on every call
		/// while its condition holds; for example, More than 10 fires at 11, again at 12, and so
		/// on. The flags are saved after every call.
		/// </summary>
		public void CheckForNotifications(float newValue)
		{
			
			foreach(var checkpoint in checkpoints) {
				
				if(checkpoint.notified == false) {
					
					switch(checkpoint.requirement) {
						
						case kAccountingSystemNotificationRequirement.kAccountingNotifyRequirementEqual: {
							
							if(newValue == checkpoint.checkpointValue) {
								NotifyDelegate(checkpoint);	
								if(notificationSetting == kAccountingSystemNotificationSetting.kAccountingNotifyOnce) checkpoint.notified = true;
							}
							
							break;
							
						}
						
						case kAccountingSystemNotificationRequirement.kAccountingNotifyRequirementLess: {
							
							if(newValue < checkpoint.checkpointValue) {
								NotifyDelegate(checkpoint);	
								if(notificationSetting == kAccountingSystemNotificationSetting.kAccountingNotifyOnce) checkpoint.notified = true;
							}
							
							break;
							
						}
						
						case kAccountingSystemNotificationRequirement.kAccountingNotifyRequirementMore: {

							if(newValue > checkpoint.checkpointValue) {
								NotifyDelegate(checkpoint);	
								if(notificationSetting == kAccountingSystemNotificationSetting.kAccountingNotifyOnce) checkpoint.notified = true;
							}
							
							break;
							
						}
					}
				}
				
			}
			
			SaveCheckpoints();
		}
		
		public void ResetCheckpoints() {
			
			foreach(var checkpoint in checkpoints) {
				
				checkpoint.notified = false;
				
			}
			
			SaveCheckpoints();
			
		}
		
		/// <summary>
		/// Logs the checkpoint id, then passes it to the receiver if one is set; without a receiver
		/// only the log happens.
		/// </summary>
		public void NotifyDelegate(CheckpointClass checkpointDone)
		{
			Debug.Log("System: " + currentAccountingServiceID + " has detected checkpoint with name: " + checkpointDone.id);
			
			if(notificationReceiver != null) {
				
				notificationReceiver.NotificationReceived(checkpointDone.id);
				
			}
		}
	}
	
	public DataManagementSubSys dataManager;
	
	public NotificationSubSys notificationManager;
		
	public string accountingServiceID;
	
	/// <summary>
	/// The IDs must be assigned before loading, because both load calls build their save keys from
	/// them.
	/// </summary>
	private void Start() {
		
		dataManager.currentAccountingServiceID = accountingServiceID;
		notificationManager.currentAccountingServiceID = accountingServiceID;
		
		notificationManager.LoadCheckpoints();
		dataManager.LoadData();
		
	}
	
	public void SetNotificationReceiver(NotificationSubSys.IAccountingNotificationReceiver newReceiver)
	{
		notificationManager.notificationReceiver = newReceiver;
	}
	
	public bool ValueGained(float valueGained)
	{
		// Notifications run only after the change is accepted and saved, and they use the new
		// total.
		if(dataManager.ValueGained(valueGained) == true) {
			
			notificationManager.CheckForNotifications(dataManager.GetCurrentValue());
			
			return true;
			
		} else {
			
			return false;	
			
		}
	}
	
	public bool ValueLost(float valueLost)
	{
		if(dataManager.ValueLost(valueLost) == true) {
			
			notificationManager.CheckForNotifications(dataManager.GetCurrentValue());
			
			return true;
			
		} else {
			
			return false;	
			
		}
	}
	
	public float GetCurrentValue()
	{
		return dataManager.GetCurrentValue();
	}
	
}
