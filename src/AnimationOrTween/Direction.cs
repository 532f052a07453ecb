namespace AnimationOrTween
{
	/// <summary>
	/// Direction in which the tweeners are played.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Values are signed, so a direction can be flipped by negating it, with Toggle as 0.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
