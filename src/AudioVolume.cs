/// <summary>
/// Names the two volume channels, music and sound, as enum values.
/// </summary>
public enum AudioVolume {
	Music = 0,
	Sound = 1,
}
