using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One board cell. The Board gives it its position; a tap or swipe over it hits the enemy standing
/// there with the Mage Staff.
/// </summary>
public class Tile : MonoBehaviour
{
    public Position position;
    [SerializeField] private Image highlight;

    /// <summary>
    /// Flashes the cell to show where a spell lands.
    /// </summary>
    public void Highlight()
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(highlight.DOFade(0.5f, 0.15f));
        seq.Append(highlight.DOFade(0f, 0.35f));
        seq.Play();
    }

    /// <summary>
    /// An empty cell does nothing. With the Mage Staff potion active the tap strikes every enemy of
    /// the pool, each taking its share of the split damage.
    /// </summary>
    public void HitEnemy()
    {
        EnemiesPool pool = GameController.Instance.gameLevel.pool;
        Enemy enemy = pool.GetEnemy(position.x, position.y);

        if (enemy != null)
        {
            ClickSpell mageStaff = GameController.Instance.player.spellBook.GetSpell(SpellRegistryHelper.GetSpellConfig("Mage Staff").id) as ClickSpell;
            foreach (Enemy target in PotionsUpgradeHelper.IsActive("PotionMageStaff") ? pool.Enemies() : new List<Enemy> { enemy })
            {
                mageStaff.Execute(pool, target);
            }
        }
    }
}
