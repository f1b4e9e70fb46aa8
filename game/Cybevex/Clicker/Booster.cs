/*
 * Runtime state for one booster, saved with the game and tied back to its BoosterSpec asset
 * through specId. Activate charges gems and starts the effect by type: a time booster goes Active,
 * a time warp pays out at once and goes straight to Cooldown, and a recharge resets every booster.
 * GameState calls Boost each tick, which runs the NotActive, Active, Cooldown cycle down and
 * returns the extra income of an Active time booster. Generator.GetCPC calls DoBoost directly for
 * its figures. Durations and cooldowns are scaled by the multipliers GameState files under this
 * spec.
 */
using System;
using UnityEngine;

namespace Cybevex.Clicker
{
    [Serializable]
    public class Booster
    {
        /// <summary>
        /// Invoked by IsUnlocked on the call that first finds the unlock rules met, without a null
        /// check, so it must be assigned before that can happen.
        /// </summary>
        public OnBoosterUnlock onBoosterUnlock;
        public delegate void OnBoosterUnlock();

        /// <summary>
        /// Runtime links, not saved; after a load GameState reattaches spec by specId and resets
        /// gameState in its Initialize.
        /// </summary>
        [NonSerialized]
        public GameState gameState;
        [NonSerialized]
        public BoosterSpec spec;

        /// <summary>
        /// Saved key that GameState.FindBoosterSpec matches against the configured specs when
        /// loading.
        /// </summary>
        public string specId;
        /// <summary>
        /// Latched flags: once true they stay true, so IsVisible and IsUnlocked stop evaluating
        /// rules.
        /// </summary>
        public bool visible;
        public bool unlocked;

        /// <summary>
        /// Seconds left in cooldown and in the active phase; Activate seeds them from the scaled
        /// spec values and Boost counts them down.
        /// </summary>
        public double cooldownCounter;
        public double activeCounter;

        public State state;

        public enum State
        {
            NotActive,
            Active,
            Cooldown,
        }

        /// <summary>
        /// True when the spec's affected generators include the auto-tapper booster generator;
        /// computed in the constructor, and as a private field JsonUtility does not write it.
        /// </summary>
        private bool isAutoTapperBooster;

        public Booster(GameState gameState, BoosterSpec spec)
        {
            this.gameState = gameState;
            this.spec = spec;
            this.specId = spec.id;
            this.isAutoTapperBooster = spec.generatorsAffected.Contains(gameState.autoTapperBoosterSpec);
        }

        public bool active {
            get {
                return this.state == State.Active;
            }
        }

        public bool cooldown {
            get {
                return this.state == State.Cooldown;
            }
        }

        public bool notactive {
            get {
                return this.state == State.NotActive;
            }
        }

        public void Activate()
        {
            if (this.state == State.Active) return;
            
            if (CanActivate()) {
                switch (spec.type) {
                    case BoosterSpec.BoosterType.TimeBooster:
                        // The cooldown is loaded now but only starts running in Boost once the
                        // active time is used up.
                        state = State.Active;
                        this.activeCounter = GetActiveCounter();
                        this.cooldownCounter = GetCoolDownCounter();
                        break;
                    case BoosterSpec.BoosterType.TimeWarp:
                        state = State.Cooldown;
                        this.cooldownCounter = GetCoolDownCounter();
                        switch (spec.paymentType)
                        {
                            case BoosterSpec.PaymentType.Normal:
                                // Normal-paid time warps grant that many taps' worth of click
                                // income at once, the multiplier truncated to an int click count,
                                // e.g. 50.0 becomes Click(50).
                                gameState.Click((int)spec.clickIncomeMultiplier);
                                break;
                            case BoosterSpec.PaymentType.Gems:
                                // Gem-paid time warps run the economy forward by the scaled
                                // duration and bank the income, e.g. a duration of 3600 earns an
                                // hour of output and advances generator timers too.
                                gameState.Simulate((float)GetActiveCounter(), earn: true);
                                break;
                        }
                        break;
                    case BoosterSpec.BoosterType.BoosterBoost:
                        break;
                    case BoosterSpec.BoosterType.BoosterRecharge:
                        // Every booster, this one included, is made ready with a full active time
                        // and no cooldown; this booster's own cooldown is set after the loop so
                        // the loop does not overwrite it.
                        foreach (Booster booster in gameState.boosters.Values) {
                            booster.state = State.NotActive;
                            booster.activeCounter = booster.GetActiveCounter();
                            booster.cooldownCounter = 0;
                        }

                        state = State.Cooldown;
                        cooldownCounter = GetCoolDownCounter();
                        break;
                }

                // Gems are deducted after the effect has started, relying on CanActivate having
                // already checked the balance.
                if (spec.paymentType == BoosterSpec.PaymentType.Gems) {
                    gameState.gems -= spec.gems;
                }
            }
        }   

        /// <summary>
        /// Also writes the result into cooldownCounter. The spec cooldown is multiplied by each
        /// multiplier's factor for this spec, e.g. 600 with factors 0.5 and 0.8 gives 240.
        /// </summary>
        public double GetCoolDownCounter() {
            this.cooldownCounter = spec.cooldownDuration;

            if(gameState.boosterMultipliers.ContainsKey(spec))
            {
                foreach(Multiplier multiplier in gameState.boosterMultipliers[spec])
                {
                    this.cooldownCounter *= multiplier.GetBoosterCooldownDivider(spec);
                }
                                        
            }                                

            return this.cooldownCounter;
        }

        /// <summary>
        /// Also writes the result into activeCounter. The spec duration is multiplied by each
        /// multiplier's factor, e.g. 30 with a factor of 2 gives 60.
        /// </summary>
        public double GetActiveCounter() {
            this.activeCounter = spec.duration;

            if(gameState.boosterMultipliers.ContainsKey(spec))
            {
                foreach(Multiplier multiplier in gameState.boosterMultipliers[spec])
                {
                    this.activeCounter *= multiplier.GetBoosterDurationMultiplier(spec);
                }
                                        
            }

            return this.activeCounter;
        }

        /// <summary>
        /// Every payment type requires the NotActive state; gem boosters also need a positive price
        /// and a balance at least that high. A payment type not listed returns false.
        /// </summary>
        public bool CanActivate()
        {
            BoosterSpec.PaymentType paymentType = spec.paymentType;
            double gems = spec.gems;

            switch (paymentType) {
                case BoosterSpec.PaymentType.Normal:
                    return state == State.NotActive;
                case BoosterSpec.PaymentType.Gems:
                    return state == State.NotActive && gems > 0 && gameState.gems >= gems;
                case BoosterSpec.PaymentType.Video:
                    return state == State.NotActive;
            }
            return false;
        }

        /// <summary>
        /// Returns only the extra on top of income, e.g. 100 at multiplier 3 gives 200, so callers
        /// add it to the base; 0 unless this is an Active time booster.
        /// </summary>
        public double DoBoost(double income) {
            if (!active || spec.type != BoosterSpec.BoosterType.TimeBooster)
                return 0;
                
            return income * spec.incomeMultiplier - income;
        }

        /// <summary>
        /// With updateState the counters advance by deltaTime and the state may change; without it
        /// nothing changes and the result is a preview. The return value is the extra income for
        /// the active part of this step.
        /// </summary>
        public double Boost(float deltaTime, bool updateState) {
            
            // Active time left before this step; the income below is capped to it.
            float activeTime = (float)activeCounter;
            // The new state is held here and applied only at the end, so a step that ends the
            // active phase still pays for its active part.
            State cachedState = state;

            Generator autoTapper = null;
            if (updateState)
            {
                if(state == State.NotActive)
                    return 0;

                if(state == State.Cooldown)
                {
                    // Cooldown steps earn nothing; once the counter reaches zero it is clamped and
                    // the booster becomes ready.
                    cooldownCounter -= deltaTime;

                    if(cooldownCounter <= 0)
                    {
                        cooldownCounter = 0;
                        state = State.NotActive;
                    }

                    return 0;
                }

                activeCounter -= deltaTime;

                // Overshoot past the active time is taken out of the cooldown, e.g. active 2,
                // cooldown 10 and deltaTime 3 leave active at -1, so cooldown becomes 9 and the
                // booster enters Cooldown.
                if (activeCounter <= 0  && activeCounter > -cooldownCounter) {
                    cooldownCounter = activeCounter + cooldownCounter;
                    activeCounter = 0;
                    cachedState = State.Cooldown;
                }
                else if (activeCounter <= -cooldownCounter) {
                    cachedState = State.NotActive;
                    cooldownCounter = GetCoolDownCounter();
                    activeCounter = GetActiveCounter();
                }

                if (isAutoTapperBooster) {
                    autoTapper = gameState.generators[gameState.autoTapperBoosterSpec];
                }
            }

            // Caps the earning time, e.g. deltaTime 3 with 2 seconds of activity left earns for 2.
            activeTime = deltaTime < activeTime ? deltaTime : activeTime;
            double result = 0;

            // Tests the state from before this step, not cachedState.
            if (state == State.Active) {
                switch (spec.type) {
                    case BoosterSpec.BoosterType.TimeWarp:
                        result = 0;
                        break;
                    case BoosterSpec.BoosterType.TimeBooster:
                        // CalculateIncome is called with its default updateState of false, so this
                        // measures generator income without moving generator timers.
                        result = DoBoost(gameState.CalculateIncome(activeTime));
                        break;
                    case BoosterSpec.BoosterType.BoosterBoost:
                        result = 0;
                        break;
                    default:
                        throw new Exception("boosters are fucked");
                }
            } else {
                result = 0;
            }

            state = cachedState;

            return result;
        }

        /// <summary>
        /// All rules must pass and an empty list passes; the &amp;&amp; stops calling Check after
        /// the first failure, and a true result is latched.
        /// </summary>
        public bool IsVisible() {
            if (visible) return true;
            bool result = true;
            BoosterRule[] rules = spec.visibilityRules;
            for (int i = 0; i < rules.Length; i++) {
                result = result && rules[i].Check(gameState);
            }
            visible = result;
            return visible;
        }

        /// <summary>
        /// Same latching as IsVisible over the unlock rules; the callback fires only on the call
        /// that turns the flag true, since later calls return early.
        /// </summary>
        public bool IsUnlocked()
        {
            if (unlocked)
                return true;

            bool result = true;

            BoosterRule[] rules = spec.unlockRules;
            for (int i = 0; i < rules.Length; i++) {
                result = result && rules[i].Check(gameState);
            }

            unlocked = result;

            if (unlocked) {
                onBoosterUnlock();
            }

            return unlocked;
        }
    }
}
