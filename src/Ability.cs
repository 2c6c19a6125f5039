/*
 * Skin abilities: each subclass sets its eSkinAbility value in Start and then calls the base
 * Start, which subscribes to PlayerAnimFactory's skin-update event and looks up the description
 * for that value. When skins change, each live ability compares the current skin's ability with
 * its own. The matching one calls GameManager.ClearAbilities and then its Activate, which sets
 * flags on GameManager, its minions controller, the player or the game UI. OnDestroy removes the
 * subscription made in Start.
 */
using UnityEngine;
using DG.Tweening;
using P31RestKit;

public class Ability : MonoBehaviour
{
    public bool activated { get; set; }
    public eSkinAbility abilityType { get; set; }
    public string description { get; set; }
    // Use this for initialization
    protected virtual void Start()
    {
        // abilityType must already be set here, because the description lookup and the later
        // comparison in OnSkinsUpdated both use it. That is why each subclass assigns it before
        // calling base.Start.
        PlayerAnimFactory.Instance.onSkinsUpdated.AddListener += OnSkinsUpdated;
        description = Utils.GetAbilityDescription(abilityType);
    }

    private void OnDestroy()
    {
        // Removes the handler added in Start, so skin updates stop reaching a destroyed component.
        PlayerAnimFactory.Instance.onSkinsUpdated.AddListener -= OnSkinsUpdated;
    }

    protected void OnSkinsUpdated(params object[] args)
    {
        // Only the component whose type matches the current skin's ability reacts; every other
        // ability ignores the event.
        if (PlayerAnimFactory.Instance.getSkinData.ability == abilityType)
        {
            // Clearing runs first, so the flags set by Activate are applied after ClearAbilities.
            ClearAll();
            Activate();
        }
    }

    protected void ClearAll()
    {
        GameManager.Instance.ClearAbilities();
    }

    /// <summary>
    /// The base version only marks the ability as activated. DefaultAbility keeps it, while every
    /// other subclass replaces it with its own flag settings without calling it.
    /// </summary>
    protected virtual void Activate()
    {
        activated = true;
    }
}

public class DashExtraPoints : Ability
{
    protected override void Start()
    {
        abilityType = eSkinAbility.DASH_EXTRA_POINTS;
        base.Start();
    }

    protected override void Activate()
    {
        GameManager.Instance.DashExtraPointsActive = true;
    }
}

public class DefaultAbility : Ability
{
    protected override void Start()
    {
        abilityType = eSkinAbility.NONE;
        base.Start();
    }
}

public class EasyBossAbility : Ability
{
    protected override void Start()
    {
        abilityType = eSkinAbility.EASY_BOSSES;
        base.Start();
    }

    protected override void Activate()
    {
        // MinionsController reads this only when a boss or nemesis is activated, where it becomes
        // that enemy's EasyMode.
        GameManager.Instance.minionsController.EasyBoss = true;
    }
}

public class FastPowerModeRecharge : Ability
{
    protected override void Start()
    {
        abilityType = eSkinAbility.FASTER_POWER_MODE;
        base.Start();
    }

    protected override void Activate()
    {
        GameManager.Instance.FastPowerModeActive = true;
    }
}

public class MultiLifeAbility : Ability
{
    protected override void Start()
    {
        abilityType = eSkinAbility.LIFE_2X;
        base.Start();
    }

    protected override void Activate()
    {
        GameManager.Instance.uiGame.MultiLife = true;
        GameManager.Instance.player.MultiLife = true;
    }
}

public class PowerPush : Ability
{
    protected override void Start()
    {
        abilityType = eSkinAbility.POWER_PUSH;
        base.Start();
    }

    protected override void Activate()
    {
        GameManager.Instance.PowerPush = true;
        GameManager.Instance.uiGame.PowerPush = true;
        GameManager.Instance.player.PowerPush = true;
    }
}

public class RedSlowMoAbility : Ability
{
    MinionsController _minionsController;

    protected override void Start()
    {
        abilityType = eSkinAbility.SLOWMO_RED;
        base.Start();
    }

    protected override void Activate()
    {
        // The controller's copy of the flag makes ReturnActiveToPool turn slow motion off.
        GameManager.Instance.minionsController.RedSlowMo = true;
        GameManager.Instance.minionsController.activesListController.RedSlowMo = true;
    }
}

public class RotateSlowMoAbility : Ability
{
    MinionsController _minionsController;

    protected override void Start()
    {
        abilityType = eSkinAbility.SLOWMO_ROTATE;
        base.Start();
    }

    protected override void Activate()
    {
        GameManager.Instance.minionsController.RotateSloMo = true;
        GameManager.Instance.minionsController.activesListController.RotateSlowMo = true;
    }
}

public class SuperDashAbility : Ability
{
    protected override void Start()
    {
        abilityType = eSkinAbility.SUPER_DASH;
        base.Start();
    }

    protected override void Activate()
    {
        GameManager.Instance.player.SuperDash = true;
        GameManager.Instance.uiGame.SuperDash = true;
    }
}

public class TwoInARow : Ability
{
    MinionsController _minionsController;

    protected override void Start()
    {
        abilityType = eSkinAbility.DOUBLE_KILL;
        base.Start();
    }

    protected override void Activate()
    {
        GameManager.Instance.minionsController.TwoInARow = true;
    }
}

public class WideAttack : Ability
{
    protected override void Start()
    {
        abilityType = eSkinAbility.WIDE_ATTACK_RANGE;
        base.Start();
    }

    protected override void Activate()
    {
        // The MinionsController setter raises the actives list's maximum distance from the player
        // by 1.6 times.
        GameManager.Instance.minionsController.WideAttackRange = true;
        GameManager.Instance.player.WiderAttack = true;
    }
}
