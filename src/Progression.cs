using UnityEngine;
using LANTAVAN.Server;
using System.Collections.Generic;

/// <summary>
/// Progression controls the overlays a player can see, the overlays based off playe count
/// </summary>
public static class Progression 
{
	/// <summary>
	/// outlines they types of overlays can appear based from gamesplayed
	/// </summary>
	private static List<List<OverlayType>> _progression = new List<List<OverlayType>>() 
	{	
		/*0*/new List<OverlayType>()
		{OverlayType.FreeGift},	
		/*1*/new List<OverlayType>()
		{OverlayType.FreeGift, OverlayType.PrizeWon, OverlayType.Quest},
		/*2*/new List<OverlayType>()
		{OverlayType.EarnCoins, OverlayType.FreeGift},
		/*3*/new List<OverlayType>()
		{OverlayType.FreeGift, OverlayType.PrizeWon},
		/*4*/new List<OverlayType>()
		{OverlayType.RateApp, OverlayType.FreeGift},
		/*5*/new List<OverlayType>()
		{OverlayType.EarnCoins, OverlayType.PrizeWon},
		/*6*/new List<OverlayType>()
		{OverlayType.PrizeWon},
		/*7*/new List<OverlayType>()
		{OverlayType.HammerPreviewOverlay},
		/*8*/new List<OverlayType>()
		{OverlayType.PrizeWon},
		/*9*/new List<OverlayType>()
		{OverlayType.Quest},
		/*10*/new List<OverlayType>()
		{OverlayType.EarnCoins, OverlayType.PrizeWon, OverlayType.Quest},
		/*11*/new List<OverlayType>()
		{OverlayType.RateApp, OverlayType.PrizeWon},
		/*12*/new List<OverlayType>()
		{OverlayType.EarnCoins, OverlayType.FreeGift, OverlayType.PrizeWon},
		/*13*/new List<OverlayType>()
		{OverlayType.Quest, OverlayType.FreeGift }

	};

	public static int GamesPlayed 
	{
		get {return UserAssistant.LocalUser.gamesPlayed;}
		
		set {UserAssistant.LocalUser.gamesPlayed = value; ServerAssistant.Save(null);}
	}
	/// <summary>
	/// Once the player has played enough times, dont check for overlays
	/// </summary>
	/// <value><c>true</c> if this instance has determined overlays; otherwise, <c>false</c>.</value>
	public static bool HasDeterminedOverlays
	{
		get { return GamesPlayed <= _progression.Count;}
	}

	public static List<OverlayType> GetCurrentOverlays()
	{
		if(!HasDeterminedOverlays)
			return new List<OverlayType>();

		int index = Mathf.Max(GamesPlayed-1, 0);
		return _progression[index];
	}

}
