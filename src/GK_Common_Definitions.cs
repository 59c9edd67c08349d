/// <summary>
/// Enums for invite responses, match data send modes, photo sizes, player connection states,
/// leaderboard scope and time span, turn-based outcomes and statuses, and match types.
/// </summary>
public enum GK_InviteRecipientResponse {
    Accepted , 
	Declined , 
	Failed ,
	Incompatible ,
	UnableToConnect ,
	NoAnswer ,

}


public enum GK_MatchSendDataMode {

	RELIABLE,
	UNRELIABLE
	
}

public enum GK_PhotoSize {

	GKPhotoSizeSmall,
	GKPhotoSizeNormal

}

public enum GK_PlayerConnectionState {
	Unknown,
	Connected,
	Disconnected

};



public enum GK_CollectionType {

	/// <summary>
	/// Values are explicit, so FRIENDS is 0 although it is listed second; TODAY in GK_TimeSpan is
	/// likewise 0.
	/// </summary>
	GLOBAL = 1,
	FRIENDS = 0

}


public enum GK_TimeSpan {

	ALL_TIME    = 2,
	WEEK  		= 1,
	TODAY 		= 0

}


public enum GK_TurnBasedMatchOutcome {

	None,
  	Quit,
	Won,
	Lost,
	Tied,
	TimeExpired,
	First,
	Second,
	Third,
	Fourth

}


public enum GK_TurnBasedMatchStatus {

	Unknown,
	Open,
	Ended,
	Matching

}


public enum GK_TurnBasedParticipantStatus {

	Unknown,
	Invited,
	Declined,
	Matching,
	Active,
	Done

}


public enum GK_MatchType  {

	TurnBased,
	RealTime
	
}
