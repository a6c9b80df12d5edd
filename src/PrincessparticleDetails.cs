/// <summary>
/// The particle a bird obstacle plays when the block at rowId/columnId under it is hit.
/// </summary>
public class PrincessparticleDetails
{
	public int rowId;
	public int columnId;
	public string particleName = string.Empty;
}
