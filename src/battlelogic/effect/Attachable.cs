namespace battlelogic.effect
{
	/// <summary>
	/// Something that can be put on an AttachTarget and taken off again; detach must reverse
	/// exactly what attach added.
	/// </summary>
	public interface Attachable
	{
		void attach(AttachTarget target);

		void detach(AttachTarget target);
	}
}
