using UnityEngine;
using DG.Tweening;

public partial class Boss_Eye
{
	/// <summary>
	/// Rage: reddens and grows 1.3 times over a second, then rushes; rush() starts the colour
	/// change back at its start and scales back at its end.
	/// </summary>
	void growRush ()
	{
		ChangeColor (new Color (1f, 0.5f, 0.5f), 1f);
		grower.Kill ();
		grower = transform.DOScale (transform.localScale * 1.3f, 1f).OnComplete (rush);
	}
}
