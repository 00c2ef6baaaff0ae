/// <summary>
/// Volume standards, with Normal at zero and Half set explicitly to -15.
/// </summary>
public enum SoundVolumeStandard
{
	Normal,
	Half = -15
}
