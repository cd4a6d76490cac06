/*
 * Posts the quote at quoteIndex as the Facebook feed description, then logs the click with its
 * index and plays a click sound.
 */
using UnityEngine;

public class FacebookClick : MonoBehaviour {

   #region Members
   public int quoteIndex;   //index of quote in facebook feed
   #endregion

   void OnClick()
   {
      ExternalsEngine.instance.feedLinkDescription = QuotesController.instance.quotes[ quoteIndex ];
      ExternalsEngine.instance.PostFacebookFeed();
      ExternalsEngine.instance.EventTriggered( "Clicked on Facebook: " + quoteIndex );
      MasterAudio.PlaySound( "Click" );
   }
}
