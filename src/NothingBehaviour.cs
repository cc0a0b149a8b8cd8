/// <summary>
/// A behaviour whose execute step does nothing.
/// </summary>
public class NothingBehaviour : BaseBehaviour
{
	protected override void ExecuteInternal()
	{
	}
}
