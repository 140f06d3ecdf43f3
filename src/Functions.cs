using UnityEngine;
using System.Collections.Generic;

public class Functions : MonoBehaviour 
{
    #region Monobehaviour Callbacks
    void Start()
    {
    }
    #endregion
    #region Methods
    /// <summary>
    /// Pushes and hurts each living ragdoll part within radius, pushes every monster, then shakes
    /// the camera. Impulse and damage are divided by distance, which is clamped to at least 1. For
    /// example, damage 10 at distance 2.5 gives CeilToInt(4) = 4.
    /// </summary>
    static public void ExplotionDamageAndImpulse(Ragdoll ragdoll, Vector3 center, float radius, float impulse, float damage, int weaponType)
    {
        float distance = 0;
        Vector2 direction = new Vector2(ragdoll.mainBody.GetPosition().x - center.x, ragdoll.mainBody.GetPosition().y - center.y);
        direction.Normalize();
        List<RagdollPart> parts = new List<RagdollPart>(ragdoll.GetPartsOfRagdoll());
        for (int i = 0; i < parts.Count; i++)
        {
            distance = Vector3.Distance(center, parts[i].GetPosition());

            if (distance > radius)
                continue;

            // The clamp keeps very close parts from dividing by nearly zero; the radius test above
            // uses the true distance.
            if (distance < 1)
                distance = 1;

            if (parts[i].isDead == true)
                continue;

            // A fatality empties the alive list: the parts left take no more of the blast.
            if (!ragdoll.GetPartsOfRagdoll().Contains(parts[i]))
                continue;

            parts[i].ResetSpeed();
            direction = new Vector2(parts[i].GetPosition().x - center.x, parts[i].GetPosition().y - center.y);
            direction.Normalize();
            parts[i].SetImpuls(direction * impulse / distance);
            float _damage = Mathf.CeilToInt(damage / distance);

            ragdoll.DealDamage(parts[i].GetPartType(), _damage, weaponType, direction * impulse / distance, false);
        }
        List<Monstro> monsters = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>().GetAllMonsters();
        for (int i = 0; i < monsters.Count; i++)
        {
            Vector2 pos = monsters[i].GetPosition();

            // Monsters have no radius check; the same clamp keeps a monster at the center from
            // dividing by zero.
            distance = Vector3.Distance(center, pos);
            if (distance < 1)
                distance = 1;
            direction = new Vector2(pos.x - center.x, pos.y - center.y);
            direction.Normalize();
            monsters[i].Kick(direction * impulse / distance);
        }

        GameObject.Find("Main Camera").GetComponent<MainCamera>().Shake(weaponType);
    }

    public static void ChangeLayer(GameObject _object, string _layer)
    {
        GameObject child = null;
        _object.layer = LayerMask.NameToLayer(_layer);
        for (int i = 0; i < _object.transform.childCount; i++)
        {
            child = _object.transform.GetChild(i).gameObject;
            child.layer = LayerMask.NameToLayer(_layer);
            ChangeLayer(child, _layer);
        }
    }
    #endregion
}
