/// <summary>
/// Enumerations for in-app product kinds, permission state, yes/no flags, camera capture size,
/// license check outcomes and plus-button annotation styles; the permission values are fixed at 0
/// for granted and -1 for denied.
/// </summary>
public enum AN_InAppType {
	Consumable,
	NonConsumable,
	Subscription
}

public enum AN_PermissionState {
	PERMISSION_GRANTED = 0,
	PERMISSION_DENIED = -1	
}

public enum AN_Bool {
	Yes,
	No	
}

public enum AN_CameraCaptureType {
	Thumbnail,
	FullSizePhoto
}

public enum AN_LicenseRequestResult {
	
	RESULT_LICENSED,
	RESULT_RETRY,
	RESULT_NOT_LICENSED,
	ERROR_CHECK_IN_PROGRESS,
	ERROR_INVALID_PACKAGE_NAME,
	ERROR_INVALID_PUBLIC_KEY,
	ERROR_MISSING_PERMISSION,
	ERROR_NON_MATCHING_UID,
	ERROR_NOT_MARKET_MANAGED,
	ERROR_UNKNOWN
}

public enum AN_PlusBtnAnnotation{
	ANNOTATION_NONE, 
	ANNOTATION_BUBBLE, 
	ANNOTATION_INLINE	
}
