/*
 * Heart pickup that plays two particle effects and a sound, then calls GetHeart on the character
 * controller.
 */
using UnityEngine;

public class Hart : Goods
{
	public ParticleSystem _particles1;
	public ParticleSystem _particles2;

	protected override void DoGoods()
	{
		_particles1.Play();
		_particles2.Play();

		HyperConnector.SND.PlaySound("take_heart", 0f, true);
		HyperConnector.PLC.CharacterController_.GetHeart();
	}
}
