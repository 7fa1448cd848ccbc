/*
 * Damages the player on contact, on trigger entry or collision entry as isTrigger chooses, by
 * passing Damadge and TypesDamage to DoDamadgeToCharacter and playing a matching sound. Lava sets
 * Damadge to 500 on body contact or after five collision-stay callbacks. Hits on bonus objects, or
 * on Player body parts under a BonusObject, take a separate branch that picks its sound by bonus
 * type.
 */
using UnityEngine;

public class StaticObstacle : Obstacle 
{
    public DamageTypes TypesDamage;
    public bool isTrigger = true;
    bool _isProceed = false;
    /// <summary>
    /// _time counts OnCollisionStay calls, and OnCollisionExit resets it.
    /// </summary>
    int _time = 0;

    private void OnTriggerEnter(Collider col)
    {
        if (isTrigger)
        {
            DoDamadge(col);
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if (!isTrigger)
        {
            DoDamadge(col.collider);
        }
    }

    private void OnCollisionStay(Collision col)
    {
        if (TypesDamage == DamageTypes.Lava)
        {
            _time++;
            // On the fifth stay callback Damadge becomes 500 and the count restarts; nothing in
            // this class lowers Damadge again.
            if (_time >= 5)
            {
                Damadge = 500;
                _time = 0;
            }
        }
    }

    private void OnCollisionExit(Collision col)
    {
        _time = 0;
    }

    protected override void DoDamadge(Collider col)
    {
        #region Возвращает если на столкновение попало не тело игрока
        // Either a BodyPart or the Player tag is enough to pass, so a Player-tagged collider
        // without a BodyPart still goes on.
        if ((col.GetComponent<BodyPart>() == null) && (col.gameObject.tag != "Player"))
        {
            return;
        }
        #endregion

        #region Понижает здоровье игрока если столкновение лавы с телом
        if (TypesDamage == DamageTypes.Lava)
        {
            // A Player-tagged collider without a BodyPart keeps the obstacle's own Damadge.
            if (col.GetComponent<BodyPart>() != null && col.GetComponent<BodyPart>().Part == BodyParts.Body)
            {
                Damadge = 500;
            }
        }
        #endregion

        #region Наносит урон игроку на основне чего игрока шибанули
        // This branch takes colliders that carry a BonusObject, or Player-tagged body parts with a
        // BonusObject above them. The sound depends on CurrentBonus.BonusType: cage_damage for
        // Armor or Cage, Electric Ball for None, and nothing for other types.
        if ((col.GetComponent<BonusObject>() != null) || ((col.GetComponent<BodyPart>() != null) && (col.gameObject.tag == "Player") && (col.GetComponentInParent<BonusObject>() != null)))
        {
            HyperConnector.PLC.CharacterController_.DoDamadgeToCharacter(Damadge, col.gameObject, TypesDamage, gameObject);
            
            if(HyperConnector.PLC.CharacterController_.CurrentBonus.BonusType == BonusTypes.Armor || HyperConnector.PLC.CharacterController_.CurrentBonus.BonusType == BonusTypes.Cage)
            {
                HyperConnector.SND.PlaySound("cage_damage", 0, true);
            }
            else if (HyperConnector.PLC.CharacterController_.CurrentBonus.BonusType == BonusTypes.None)
            {
                HyperConnector.SND.PlaySound("Electric Ball", 0, true);
            }
        }
        else
        {
            // Ordinary body hits play the type's sound only when CurrentBonus is null, and Acid
            // plays none.
            HyperConnector.PLC.CharacterController_.DoDamadgeToCharacter(Damadge, col.gameObject, TypesDamage, gameObject);
            switch (TypesDamage)
            {
                case DamageTypes.Acid:
                    break;
                case DamageTypes.Lava:
                    if (HyperConnector.PLC.CharacterController_.CurrentBonus == null)
                    {
                        HyperConnector.SND.PlaySound("damage_startfire", 0, true);
                        HyperConnector.CTR.StartTremor();
                        // The first child ParticleSystem is played only once, since later lava
                        // hits find _isProceed set.
                        ParticleSystem p = GetComponentInChildren<ParticleSystem>();
                        if (!_isProceed)
                        {
                            p.Play(true);
                            _isProceed = true;
                        }
                    }
                    break;
                case DamageTypes.Cut:
                    if (HyperConnector.PLC.CharacterController_.CurrentBonus == null)
                    {
                        HyperConnector.SND.PlaySound("damage_blade", 0, true);
                    }
                    break;
                case DamageTypes.Saw:
                    if (HyperConnector.PLC.CharacterController_.CurrentBonus == null)
                    {
                        HyperConnector.SND.PlaySound("saw", 0, true);
                    }
                    break;
                case DamageTypes.Stab:
                    if (HyperConnector.PLC.CharacterController_.CurrentBonus == null)
                    {
                        HyperConnector.SND.PlaySound("piki", 0, true);
                    }
                    // Stab also sets CurrentHeight to 0, whether or not a bonus is active.
                    HyperConnector.PLC.CharacterController_.CurrentHeight = 0;
                    break;
                case DamageTypes.Electric:
                    if (HyperConnector.PLC.CharacterController_.CurrentBonus == null)
                    {
                        HyperConnector.SND.PlaySound("damage_tesla", 0, true);
                        // After an electric hit with no bonus, isTrigger is cleared, so further
                        // damage comes only from collision entry.
                        isTrigger = false;
                    }
                    break;
                case DamageTypes.Crush:
                    if (HyperConnector.PLC.CharacterController_.CurrentBonus == null)
                    {
                        HyperConnector.SND.PlaySound("crush", 0, true);
                    }
                    break;
            }
        }
        #endregion
    }
}
