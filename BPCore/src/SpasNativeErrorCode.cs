/// <summary>
/// Image-picking error codes numbered from one: user canceled, load failed, native error.
/// </summary>
public enum SpasNativeErrorCode
{
	kPicImageUserCanceled = 1,
	kPickImageLoadFailed,
	kPickImageNativeError
}
