namespace AnimationOrTween {
	/// <summary>
	/// When a potentia animation was found and none are playing, some actions may be desired.
	/// </summary>

	[DoNotObfuscateNGUI]
	public enum EnableCondition {
		/// <summary>
		/// DoNothing is zero, so a default-initialized field takes this value.
		/// </summary>
		DoNothing,
		EnableThenPlay,
		IgnoreDisabledState,
	}
}
