using UnityEngine;
using UnityEngine.AI;
using System;
using System.Collections.Generic;


/**
 * All custom conditions for our behaviour tree.
 */
public class Conditions {
    // Checks if we are after the current score or not.
    internal static bool AfterScore(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        return baseBehaviour.matchController.matchStage == MatchStage.AfterPoint;
    }

    // Checks if we can execute our current item.
    internal static bool CanExecuteItem(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        if (!baseBehaviour.data.isAbleToExecuteItems) return false;
        if (!baseBehaviour.playerController.useItem.HasAnyExecutableItem() || !baseBehaviour.locomotion.CanUseItem()) return false;
        if (!baseBehaviour.memory.GetBool("ExecuteItem")) return false;

        PlayerController enemy = baseBehaviour.memory.GetBehaviour("EnemyTarget") as PlayerController;

        Vector3 selfPos = baseBehaviour.playerController.model.position;
        Vector3 enemyPos = enemy.model.position;

        if (AIHelpers.IsOnRange(selfPos, enemyPos, baseBehaviour.data.minimumExecutableSqrDistance)) return false;

        return true;
    }

    // Checks if we can throw the Head.
    // Checks the time we have been holding the Head.
    internal static bool CanThrowHead(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        float accumHoldingTime = 0.0f;
        bool ableToThrow = false;

        MemoryBoard memory = baseBehaviour.memory;

        if (HasHead(baseBehaviour, elapsed)) {
            // Accumulate the time it has been holding the head
            accumHoldingTime = memory.IncValue("AccumHoldingTime", elapsed);
            ableToThrow = baseBehaviour.data.minHeadHoldingTime <= accumHoldingTime;
        }
        else memory.SetValue("AccumHoldingTime", 0.0f);

        return ableToThrow;
    }

    // Checks if we are closer to the base than other teammate.
    // This is used to determine if the character should be the one throwing the Head.
    internal static bool CloserToBase(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;

        PlayerController self = baseBehaviour.playerController;
        PlayerController teamClosestToBase = (PlayerController)baseBehaviour.common.GetBehaviour("ScoreClosestTeammate");

        return teamClosestToBase != null && (self == teamClosestToBase);
    }

    // Checks if the enemy has the Head.
    internal static bool EnemyHasHead(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        bool hasEnemyHead = false;

        Head head = baseBehaviour.common.GetBehaviour("Head") as Head;

        TeamColor teamOwning = (TeamColor)((int)baseBehaviour.common.GetFloat("TeamOwningHead"));
        if (teamOwning != TeamColor.None && teamOwning != baseBehaviour.playerController.teamColor && head.enabled) {
            hasEnemyHead = true;
        }

        return hasEnemyHead;
    }

    // Checks if we have an enemy target.
    // This condition checks if the enemy target is actually dead as well.
    internal static bool HasEnemyTarget(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;

        PlayerController enemy = baseBehaviour.memory.GetBehaviour("EnemyTarget") as PlayerController;
        return enemy != null && enemy.characterHealth.IsTargetSelectable();
    }

    // Checks if our character is holding the Head.
    internal static bool HasHead(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        bool hasHead = false;

        if (baseBehaviour.playerController.useHead.holding) {
            baseBehaviour.memory.Reset("EnemyTarget");
            baseBehaviour.memory.Reset("RandomObjective");
            hasHead = true;
        }

        return hasHead;
    }

    // Checks if our character has a random objective related to the Head.
    internal static bool HasHeadRandomObjective(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        Vector3 objective = baseBehaviour.memory.GetVector("HeadRandomObjective");
        return objective != Vector3.zero;
    }

    // Checks if our character has no item equipped.
    internal static bool HasNoItem(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        return !baseBehaviour.playerController.useItem.HasAnyItem();
    }

    // Checks if our character must grab an item.
    // A Grab Item command must be issued via behaviour board for this to return true.
    internal static bool HasToGrabItem(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        return !baseBehaviour.playerController.useItem.HasAnyItem() && baseBehaviour.memory.GetBool("GrabItem");
    }

    // Checks if our character has a random objective.
    internal static bool HasRandomObjective(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        Vector3 objective = baseBehaviour.memory.GetVector("RandomObjective");
        return objective != Vector3.zero;
    }

    // Checks if our character has any item which can be executable on enemy.
    internal static bool HasToExecuteItem(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        if (!baseBehaviour.playerController.useItem.HasAnyExecutableItem()) return false;
        return true;
    }

    // Checks if our character has any item which can be thrown to the enemy.
    // The throw attack must be requested via behaviour board.
    internal static bool HasToThrowItem(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        if (!baseBehaviour.playerController.useItem.HasAnyThrowableItem()) return false;
        return baseBehaviour.memory.GetBool("MustThrowAttack");
    }

    // Checks if our character's random objective is still valid.
    // The random objective is still valid as long as our team is still in control of the Head.
    internal static bool IsHeadRandomObjectiveInvalid(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        TeamColor teamOwning = (TeamColor)((int)baseBehaviour.common.GetFloat("TeamOwningHead"));
        return baseBehaviour.playerController.teamColor != teamOwning;
    }

    // Checks if our character's random objective is still valid.
    // The random objectives is still valid until its holding the Head or its teammate didn't lost it.
    internal static bool IsRandomObjectiveInvalid(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        return baseBehaviour.playerController.useHead.holding || baseBehaviour.memory.GetBool("TeamLostHead");
    }

    // Checks if our character's random objective is still valid.
    // The random objectives is still valid until its holding the Head.
    internal static bool IsRandomObjectiveInvalidInKOH(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        return baseBehaviour.playerController.useHead.holding;
    }

    // Checks if we are holding the current Head.
    internal static bool IsPlayerHoldingHead(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        return baseBehaviour.playerController.useHead.holding;
    }

    // Checks if the head is not available.
    internal static bool HeadNotAvailable(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;

        Head head = baseBehaviour.common.GetBehaviour("Head") as Head;
        if (head.HasOwner()) return false;

        MatchStage matchStage = SceneController.instance.matchController.matchStage;

        return (matchStage == MatchStage.AfterPoint) ||
               (!head.isActiveAndEnabled) ||
               (!baseBehaviour.common.GetBool("HeadAvailable"));

    }

    // Checks if the Player is able to do a jump attack.
    // This is determined by how far its been from the enemy target and if the angle is correct.
    // Angle will be wider if the enemy holds the tezcatlipoca Head.
    internal static bool IsAbleToJumpAttack(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        bool ableToAttack = false;

        if (!baseBehaviour.data.isAbleToJumpAttack || !baseBehaviour.locomotion.CanJump() || !baseBehaviour.memory.GetBool("JumpAttack")) {
            return false;
        }

        PlayerController enemy = baseBehaviour.memory.GetBehaviour("EnemyTarget") as PlayerController;

        Transform teamTransform = baseBehaviour.playerController.model;
        Transform enemyTransform = enemy.model;

        bool isTezcatlipoca = enemy.useHead.holding && enemy.useHead.head.headType == HeadType.Tezcatlipoca;
        float aMarginOfError = isTezcatlipoca ? baseBehaviour.memory.GetFloat("AngleMarginOfError") : 0;
        float dMarginOfError = isTezcatlipoca ? baseBehaviour.memory.GetFloat("DistanceMarginOfError") : 0;
        float attackRandomness = baseBehaviour.memory.GetFloat("JumpAttackRandomness");

        if (AIHelpers.IsOnRange(teamTransform.position, enemyTransform.position, baseBehaviour.data.jumpAttackRange, attackRandomness + dMarginOfError) &&
            AIHelpers.IsFacing(enemyTransform, teamTransform, baseBehaviour.data.jumpAttackAngle + aMarginOfError)) {
            ableToAttack = true;
        }

        return ableToAttack;
    }

    // Checks if the Player is able to do a slide attack.
    // This is determined by how far its been from the enemy target, if the angle is correct and if its at full speed.
    // Angle and distance will be augmented if the enemy holds the tezcatlipoca Head.
    internal static bool IsAbleToSlideAttack(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        bool ableToAttack = false;

        if (!baseBehaviour.data.isAbleToSlide || !baseBehaviour.locomotion.CanSlideAttack() || !baseBehaviour.memory.GetBool("SlideAttack")) {
            return false;
        }

        PlayerController enemy = baseBehaviour.memory.GetBehaviour("EnemyTarget") as PlayerController;

        Transform teamTransform = baseBehaviour.playerController.model;
        Transform enemyTransform = enemy.model;

        bool isTezcatlipoca = enemy.useHead.holding && enemy.useHead.head.headType == HeadType.Tezcatlipoca;
        float aMarginOfError = isTezcatlipoca ? baseBehaviour.memory.GetFloat("AngleMarginOfError") : 0;
        float dMarginOfError = isTezcatlipoca ? baseBehaviour.memory.GetFloat("DistanceMarginOfError") : 0;
        float attackRandomness = baseBehaviour.memory.GetFloat("SlideAttackRandomness");

        if (baseBehaviour.locomotion.speed == baseBehaviour.locomotion.speedCap.speedCap &&
            AIHelpers.IsOnRange(teamTransform.position, enemyTransform.position, baseBehaviour.data.slideAttackRange, attackRandomness + dMarginOfError) &&
            AIHelpers.IsFacing(teamTransform, enemyTransform, baseBehaviour.data.slideAttackAngle + aMarginOfError)) {
            ableToAttack = true;
        }

        return ableToAttack;
    }

    // Checks if our character is at it's full speed.
    internal static bool IsAtFullSpeed(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        return baseBehaviour.locomotion.speed == baseBehaviour.locomotion.speedCap.speedCap;
    }

    // Calculates the melee distance randomness based on the enemy HeadType.
    // Returns if the enemy target and our character are close enough to have a melee action.
    internal static bool IsAtMeleeRange(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        bool ableToMelee = false;

        PlayerController enemy = baseBehaviour.memory.GetBehaviour("EnemyTarget") as PlayerController;

        Vector3 teamPosition = baseBehaviour.playerController.model.position;
        Vector3 enemyPosition = enemy.model.position;

        bool isTezcatlipoca = enemy.useHead.holding && enemy.useHead.head.headType == HeadType.Tezcatlipoca;
        float dMarginOfError = isTezcatlipoca ? baseBehaviour.memory.GetFloat("DistanceMarginOfError") : 0;

        if (AIHelpers.IsOnRange(teamPosition, enemyPosition, AIHelpers.ATTACK_DISTANCE_SQR + dMarginOfError) &&
            baseBehaviour.locomotion.CanSlashAttack()) {
            ableToMelee = true;
        }

        return ableToMelee;
    }

    // Checks if we are closer to throw our current item.
    internal static bool IsAtItemRange(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;

        if (!baseBehaviour.data.isAbleToThrowItems) return false;
        if (!baseBehaviour.playerController.useItem.HasAnyThrowableItem() || !baseBehaviour.locomotion.CanUseItem()) return false;
        if (!baseBehaviour.memory.GetBool("ThrowItem")) return false;

        ItemType itemType = baseBehaviour.playerController.useItem.GetItemType();

        return CheckItemRange(baseBehaviour, elapsed, 
                             baseBehaviour.data.GetThrowingDistance(itemType),
                             baseBehaviour.data.itemAttackAngle);
    }

    // Checks if it can throw without the need of item projectile prediction.
    internal static bool CanThrowItemNoPrediction(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;

        if (!baseBehaviour.locomotion.CanUseItem() || !baseBehaviour.memory.GetBool("ThrowItem")) return false;

        return true;
    }

    // Checks if we are closer to throw our current item while the player is jumping.
    internal static bool IsAtItemJumpingRange(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;

        if (!baseBehaviour.data.isAbleToThrowPiesWhileJumping) return false;
        if (!baseBehaviour.playerController.useItem.HasAnyThrowableItem() || !baseBehaviour.locomotion.CanUseItem()) return false;

        ItemType itemType = baseBehaviour.playerController.useItem.GetItemType();
        if (itemType != ItemType.Pie) return false;
        if (!baseBehaviour.memory.GetBool("ThrowItem")) return false;

        return CheckItemRange(baseBehaviour, elapsed, 
                             baseBehaviour.data.GetJumpThrowingDistance(itemType),
                             baseBehaviour.data.itemAttackAngle);
    }

    // Checks if our character is celebrating.
    internal static bool IsCelebrating(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        return baseBehaviour.animState.IsCelebrate();
    }

    // Checks if we are closer to grab the Head.
    // This will only be concidered if we have the grab head signal as per the BehaviourBoard.
    internal static bool IsCloserToHead(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        bool mustGrabHead = baseBehaviour.memory.GetBool("GrabHead");
        if (!mustGrabHead) return false;

        PlayerController self = baseBehaviour.playerController;
        PlayerController teamClosestToHead = (PlayerController)baseBehaviour.common.GetBehaviour("HeadClosestTeammate");

        return teamClosestToHead != null && (teamClosestToHead == self);
    }

    // Checks if we are closer to the target or not.
    internal static bool IsCloserToTarget(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        PlayerController enemy = (PlayerController)baseBehaviour.memory.GetBehaviour("EnemyTarget");

        Vector3 direction = enemy.model.position - baseBehaviour.playerController.model.position;

        return direction.sqrMagnitude <= 1;
    }

    // Checks if our character is dead.
    internal static bool IsDead(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        return !baseBehaviour.health.IsAlive();
    }

    // Checks if the enemy is at a dangerous distance which will lead us to fight anyway.
    internal static bool IsEnemyAtDangerousDistance(BaseTreeAgent ia, float elapsed) {
        bool atDangerousDistance = false;
        float dangeousDistance = 5f;
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;

        PlayerController enemy = baseBehaviour.memory.GetBehaviour("ClosestEnemy") as PlayerController;
        if (enemy != null) {
            Vector3 selfPos = baseBehaviour.playerController.model.position;
            Vector3 enemyPos = enemy.model.position;
            float distance = (enemyPos - selfPos).magnitude;
            if (distance < dangeousDistance) {
                atDangerousDistance = true;
            }
        }
        return atDangerousDistance;
    }

    // Checks if the enemy is closer than our teammates.
    internal static bool IsEnemyCloserThanTeammate(BaseTreeAgent ia, float elapsed) {
        bool enemyCloser = false;
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;

        PlayerController enemy = baseBehaviour.memory.GetBehaviour("ClosestEnemy") as PlayerController;
        PlayerController teammate = baseBehaviour.memory.GetBehaviour("ClosestTeammate") as PlayerController;

        if (enemy != null && teammate != null) {
            Vector3 self = baseBehaviour.playerController.model.position;
            float distanceToEnemy, distanceToTeammate;

            Vector3 direction2Enemy = enemy.model.position - self;
            distanceToEnemy = direction2Enemy.magnitude;

            Vector3 direction2Teammate = teammate.model.position - self;
            distanceToTeammate = direction2Teammate.magnitude;

            if (distanceToEnemy < distanceToTeammate * 0.3f) {
                enemyCloser = true;
            }
        }

        return enemyCloser;
    }

    // Checks if the enemy is closer to the head, which is available.
    internal static bool IsEnemyCloserToHeadAvailable(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        bool enemyCloserAndAvailable = false;
        PlayerController enemy = baseBehaviour.common.GetBehaviour("HeadClosestEnemy") as PlayerController;

        if (enemy != null && enemy.characterHealth.IsTargetSelectable()) {
            enemyCloserAndAvailable = true;
        }

        return enemyCloserAndAvailable;
    }

    // Checks if our current enemy target is still valid.
    // This condition concidered that we are holding a head, that the enemy is null and that the enemy is not selectable.
    internal static bool IsEnemyInvalid(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        bool isEnemyInvalid = false;
        PlayerController enemy = baseBehaviour.memory.GetBehaviour("EnemyTarget") as PlayerController;

        if (enemy == null ||
			(enemy != null && !enemy.characterHealth.IsTargetSelectable() ||
            (baseBehaviour.playerController.useHead.holding))) {
            isEnemyInvalid = true;
        }

        return isEnemyInvalid;
    }

    // Checks if our current enemy target is still valid.
    // This condition takes into account the head types of each character.
    internal static bool IsEnemyInvalidInHeadModes(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        bool isEnemyInvalid = IsEnemyInvalid(ia, elapsed);

        if (IsHeadReactionRequired(ia, elapsed)) return true;

        if (!isEnemyInvalid && baseBehaviour.data.chaseHeadHolderIfAllFails) {
            PlayerController enemy = baseBehaviour.memory.GetBehaviour("EnemyTarget") as PlayerController;
            PlayerController teamClosestToHead = (PlayerController)baseBehaviour.common.GetBehaviour("HeadClosestTeammate");
            PlayerController playerOwningHead = baseBehaviour.common.GetBehaviour("PlayerOwningHead") as PlayerController;

            if ((teamClosestToHead == baseBehaviour.playerController) &&
                (playerOwningHead != null) &&
                (enemy != playerOwningHead)) {
                isEnemyInvalid = true;
            }
        }

        return isEnemyInvalid;
    }

    // Checks if the head is dangerous.
    internal static bool IsHeadDangerous(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        bool isHeadDangerous = false;
        Head head = baseBehaviour.common.GetBehaviour("Head") as Head;

        bool isTimingBased = head.headType == HeadType.Agyo || head.headType == HeadType.Skadi;

        if (!isTimingBased && !head.evil) return false;

        bool newHeadEvilDetection = false;
        float prevHeadEvilStartTime = baseBehaviour.memory.GetFloat("HeadEvilStartTime");
        if (!isTimingBased && !MathUtils.NearlyEqual(head.evilStartTime, prevHeadEvilStartTime, 0.001f)) {
            baseBehaviour.memory.SetValue("HeadEvilStartTime", head.evilStartTime);
            baseBehaviour.memory.SetValue("HeadEvilDetected", false);
            newHeadEvilDetection = true;
        }

        float reactionTime = baseBehaviour.memory.GetFloat("ReactionTime");
        float accumTime = baseBehaviour.memory.IncValue("AccumReactionTime", elapsed);

        switch (head.headType) {
            case HeadType.Zeus:
                if (baseBehaviour.memory.GetBool("HeadEvilDetected")) return true;
                if (reactionTime <= accumTime) {
                    baseBehaviour.memory.SetValue("HeadEvilDetected", true);
                    isHeadDangerous = true;
                }
                break;
            case HeadType.Agyo:
            case HeadType.Skadi:
                if (baseBehaviour.memory.GetBool("HeadEvilDetected")) return true;
                if (reactionTime <= accumTime) {
                    baseBehaviour.memory.SetValue("HeadEvilDetected", true);
                    baseBehaviour.memory.Reset("AccumReactionTime");
                    isHeadDangerous = true;
                }
                break;
            case HeadType.Bastet:
                if (newHeadEvilDetection) {
                    isHeadDangerous = true;
                }
                break;
            case HeadType.Badb:
                if (head.evil && baseBehaviour.memory.GetBool("ReactToHead")) {
                    isHeadDangerous = true;
                }
                break;
        }

        return isHeadDangerous;
    }

    // Checks if the head requires a reaction from us.
    internal static bool IsHeadReactionRequired(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        if (baseBehaviour.playerController.useHead.holding) return false;
        if ((baseBehaviour.matchController.matchStage == MatchStage.AfterPoint) ||
            (baseBehaviour.matchController.matchStage == MatchStage.EndCountdown)) return false;


        bool isHeadDangerous = false;
        Head head = baseBehaviour.common.GetBehaviour("Head") as Head;

        HeadType headType = head.headType;
        switch (headType) {
            case HeadType.Agyo:
            case HeadType.Zeus:
            case HeadType.Skadi:
                if (head.evil) {
                    isHeadDangerous = true;
                }
                break;
            case HeadType.Namazu:
                Namazu namazu = (Namazu)head;
                if (namazu.IsThrowingWaves()) {
                    isHeadDangerous = true;
                }
                break;

            case HeadType.Badb:
                if (head.evil && baseBehaviour.memory.GetBool("ReactToHead")) {
                    isHeadDangerous = true;
                }
                break;
        }

        return isHeadDangerous;
    }

    // Checks if the item is dangerous and if we should evade it.
    internal static bool IsItemReactionRequired(BaseTreeAgent ia, float elapsed) {
        bool itemDangerous = false;
        float distance = 0f;
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;

        if (!baseBehaviour.data.isAbleToReactToItems) return false;
        if (!baseBehaviour.projectileManager.HasProjectiles()) return false;

        List<ThrowableItem> projectiles = baseBehaviour.projectileManager.projectiles;
        for (int i = 0; i < projectiles.Count; ++i) {
            ThrowableItem projectile = projectiles[i];
            if (AIHelpers.IsInsideItemEffectRange(baseBehaviour, projectile, out distance)) {
                baseBehaviour.memory.SetValue("DangerousItem", (MonoBehaviour)projectile);
                baseBehaviour.memory.SetValue("DangerousItem", distance);
                itemDangerous = true;
            }
        }

        return itemDangerous;
    }

    // Checks if our character is holding the agyo head.
    internal static bool IsHoldingAgyo(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        Head head = baseBehaviour.common.GetBehaviour("Head") as Head;
        return HeadType.Agyo == head.headType;
    }

    // Checks if our character is holding the gaia head.
    internal static bool IsHoldingGaia(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        Head head = baseBehaviour.common.GetBehaviour("Head") as Head;
        return HeadType.Gaia == head.headType;
    }

    // Checks if our character is holding the badb head.
    internal static bool IsHoldingBadb(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        Head head = baseBehaviour.common.GetBehaviour("Head") as Head;
        return HeadType.Badb == head.headType;
    }

    // Checks if our character is holding the bastet head.
    internal static bool IsHoldingBastet(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        Head head = baseBehaviour.common.GetBehaviour("Head") as Head;
        return HeadType.Bastet == head.headType;
    }

    // Checks if our character is holding the skadi head.
    internal static bool IsHoldingSkadi(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        Head head = baseBehaviour.common.GetBehaviour("Head") as Head;
        return HeadType.Skadi == head.headType;
    }

    // Checks if our character is holding the zeus head.
    internal static bool IsHoldingZeus(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        Head head = baseBehaviour.common.GetBehaviour("Head") as Head;
        return HeadType.Zeus == head.headType;
    }

    // Checks if our character is performing some type of jump.
    internal static bool IsJumping(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        return baseBehaviour.memory.GetBool("IsJumping") ||
            baseBehaviour.memory.GetBool("IsJumpAttacking")
            || baseBehaviour.memory.GetBool("IsItemJumpAttacking");
    }

    // Checks if our character is throwing.
    internal static bool IsThrowing(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        return baseBehaviour.memory.GetBool("IsThrowing");
    }

    // Checks if there is a agyo nearby.
    internal static bool IsAgyoNearBy(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;

        Head head = baseBehaviour.common.GetBehaviour("Head") as Head;
        if (head.headType != HeadType.Agyo) return false;

        Vector3 position = baseBehaviour.common.GetVector("Head");
        float distance = Vector3.Distance(position, baseBehaviour.playerController.model.position);

        if (distance < baseBehaviour.data.agyoSafeDistance) {
            return true;
        }

        return false;
    }


    // Checks if the current head is badb.
    internal static bool IsBadbNearBy(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        Head head = baseBehaviour.common.GetBehaviour("Head") as Head;
        return HeadType.Badb == head.headType;
    }

    // Checks if there is a namazu nearby.
    internal static bool IsNamazuNearBy(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;

        Head head = baseBehaviour.common.GetBehaviour("Head") as Head;
        if (head.headType != HeadType.Namazu) return false;

        Vector3 position = baseBehaviour.common.GetVector("Head");
        float distance = Vector3.Distance(position, baseBehaviour.playerController.model.position);

        if (distance < StumbleWave.MAXIMUM_SIZE) {
            return true;
        }

        return false;
    }


    // Checks if we are performing a blocking action.
    internal static bool IsPerfomingABlockingAction(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        return baseBehaviour.animState.IsSlideAttack() ||
            baseBehaviour.animState.IsDodge() ||
            baseBehaviour.locomotion.IsTraversing();
    }

    // Checks if we can receive a head.
    // This is determined by the head type of the current Head which is about to be received.
    internal static bool IsReceiveHeadInvalid(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        Head head = baseBehaviour.common.GetBehaviour("Head") as Head;

        bool headDangerous = IsHeadDangerous(ia, elapsed);

        return headDangerous ||
               (head.HasOwner() && !baseBehaviour.playerController.useHead.holding);
    }

    // Verify if our character has a clean way to thrown the head to the base.
    internal static bool IsScoreFarEnough(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;

        if (!baseBehaviour.common.GetBool("Base")) return false;
        if (!baseBehaviour.memory.GetBool("ThrowHead")) return false;
        if (baseBehaviour.memory.GetFloat("AccumHoldingTime") < baseBehaviour.data.minHeadHoldingTime) return false;

        Base scoringBase = baseBehaviour.common.GetBehaviour("Base") as Base;

        float mod = baseBehaviour.data.headThrowingDistanceMargin;
        Transform selfTransform = baseBehaviour.playerController.model;

        if (IsHoldingGaia(ia, elapsed)) {
            return false;
        }

        Vector3 castPoint = selfTransform.forward * AIHelpers.THROW_DISTANCE;
        castPoint += selfTransform.position;

        float distSqr = (scoringBase.transform.position - selfTransform.position).sqrMagnitude;
        if (AIHelpers.THROW_DISTANCE_SQR * mod > distSqr) {
            return false;
        }

        if (baseBehaviour.memory.GetBool("ExistInterceptor")) return false;

        if (!AIHelpers.IsFacing(selfTransform, scoringBase.transform, baseBehaviour.data.throwHeadAngle)) {
            return false;
        }

        return true;
    }

    // Checks if there is a skadi nearby.
    internal static bool IsSkadiNearBy(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;

        Head head = baseBehaviour.common.GetBehaviour("Head") as Head;
        if (head.headType != HeadType.Skadi) return false;

        Vector3 position = baseBehaviour.common.GetVector("Head");
        float distance = Vector3.Distance(position, baseBehaviour.playerController.model.position);

        if (distance < baseBehaviour.data.skadiSafeDistance) {
            return true;
        }
        return false;
    }

    // Checks if another teammate is closer to the base and far enough from us.
    internal static bool IsTeammateCloserToScore(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        bool teamCloser = false;

        if (!baseBehaviour.common.GetBool("Base")) return false;
        if (!baseBehaviour.memory.GetBool("ThrowHead")) return false;
        if (baseBehaviour.memory.GetFloat("AccumHoldingTime") < baseBehaviour.data.minHeadHoldingTime) return false;

        PlayerController teamClosestToBase = baseBehaviour.common.GetBehaviour("ScoreClosestTeammate") as PlayerController;
        if (teamClosestToBase != null) {
            Transform selfTransform = baseBehaviour.playerController.model;
            Transform teamTransform = teamClosestToBase.model;

            if (IsHoldingGaia(ia, elapsed)) {
                return false;
            }

            if ((teamClosestToBase != baseBehaviour.playerController) &&
                !AIHelpers.IsOnRange(selfTransform.position, teamTransform.position, 100f)) {
                teamCloser = true;
            }
        }

        return teamCloser;
    }
    // Checks if its my turn to thrown the pie
    internal static bool IsMyTurnToThrow(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;

        PlayerController LastThrownPie = baseBehaviour.common.GetBehaviour("LastThrownPie") as PlayerController;
        float timeThrown = baseBehaviour.common.GetFloat("LastThrownPie");

        if (LastThrownPie == baseBehaviour.playerController) return false;
        if (timeThrown + 2.5f <= Time.time) {
            baseBehaviour.common.SetValue("LastThrownPie", Time.time);
            baseBehaviour.common.SetValue("LastThrownPie", (MonoBehaviour)baseBehaviour.playerController);
            return true;
        }

        return false;
    }

    // Checks if its time to throw again
    internal static bool IsTimeToThrow(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        float nextTimeToThrow = baseBehaviour.memory.GetFloat("NextTimeToThrow");

        if (nextTimeToThrow <= Time.time) {
            float min = Time.time + 2.5f;
            float max = Time.time + 7.5f;
            baseBehaviour.memory.SetValue("NextTimeToThrow", UnityEngine.Random.Range(min, max));
            return true;
        }

        return false;
    }

    // Check if the plinth is available
    internal static bool IsPlinthAvailable(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        return baseBehaviour.common.GetBool("Base");
    }

    // Checks if zeus in nearby.
    internal static bool IsZeusNearBy(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;

        Head head = baseBehaviour.common.GetBehaviour("Head") as Head;
        if (head.headType != HeadType.Zeus) return false;

        Vector3 position = baseBehaviour.common.GetVector("Head");
        float distance = Vector3.Distance(position, baseBehaviour.playerController.model.position);

        if (distance < baseBehaviour.data.zeusSafeDistance) {
            return true;
        }
        return false;
    }

    // Checks if our character must activate a switch.
    internal static bool MustActivateSwitch(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        PlayerController activator = (PlayerController)baseBehaviour.common.GetBehaviour("MustActivateSwitch");
        return activator != null && baseBehaviour.playerController == activator;
    }


    // Checks if our character must receive the head.
    internal static bool MustReceiveHead(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        PlayerController closestOnRange = baseBehaviour.common.GetBehaviour("PassHead") as PlayerController;
        return closestOnRange != null && closestOnRange == baseBehaviour.playerController && baseBehaviour.data.isAbleToReceiveTeamPass;
    }

    // Checks if a action invalidated whatever decision the bot was making.
    internal static bool MustResetDecisions(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        return baseBehaviour.memory.GetBool("MustResetDecisions");
    }

    // Checks if nobody has the head.
    internal static bool NobodyHasHead(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        TeamColor teamOwning = (TeamColor)((int)baseBehaviour.common.GetFloat("TeamOwningHead"));
        return teamOwning == TeamColor.None;
    }

    // Checks if other team scored.
    internal static bool OtherTeamScored(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        if (baseBehaviour.matchController.matchType == MatchType.CTH) {
            MatchController_CTH matchController = (MatchController_CTH)baseBehaviour.matchController;
            return baseBehaviour.playerController.teamColor != matchController.GetLastScoringTeam();
        }
        return false;
    }

    // Checks if our team scored.
    internal static bool OurTeamScored(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        if (baseBehaviour.matchController.matchType == MatchType.CTH) {
            MatchController_Points matchController = (MatchController_Points)baseBehaviour.matchController;
            return baseBehaviour.playerController.teamColor == matchController.GetLastScoringTeam();
        }
        return false;
    }


    // Checks if the enemy is performing a trigger action near us and wether we should dodge or not.
    internal static bool ShouldDodge(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;

        if (!baseBehaviour.data.isAbleToDodge || baseBehaviour.locomotion.IsTraversing()) {
            return false;
        }

        if (!baseBehaviour.animState.CanDodge()) {
            return false;
        }

        PlayerController closestEnemy = baseBehaviour.memory.GetBehaviour("ClosestEnemy") as PlayerController;

        if (closestEnemy != null && closestEnemy.animState.IsSlideAttack()) {
            Transform enemyTransform = closestEnemy.model;
            Transform teamTransform = baseBehaviour.playerController.model;

            if (AIHelpers.IsFacing(enemyTransform, teamTransform, 60) &&
                    UnityEngine.Vector3.Distance(enemyTransform.position, teamTransform.position) <
                    baseBehaviour.data.slideAttackRange.rangeEnd) {
                return true;
            }
        }

        return false;
    }

    // Checks if some teammate has the head.
    internal static bool TeamHasHead(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        bool teamOwning = false;

        TeamColor teamOwningHead = (TeamColor)((int)baseBehaviour.common.GetFloat("TeamOwningHead"));
        if (teamOwningHead == baseBehaviour.playerController.teamColor) {
            teamOwning = true;
        }

        return teamOwning;
    }

    // Checks if some teammate has the head.
    internal static bool TeammateHasHead(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        TeamColor teamOwningHead = (TeamColor)((int)baseBehaviour.common.GetFloat("TeamOwningHead"));
        return teamOwningHead == baseBehaviour.playerController.teamColor && !baseBehaviour.playerController.useHead.holding;
    }

    // Checks if our character should wander.
    internal static bool Wander(BaseTreeAgent ia, float elapsed) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        MemoryBoard memory = baseBehaviour.memory;

        float accumWandererTime = memory.IncValue("AccumWandererTime", elapsed);
        return 5f <= accumWandererTime;
    }

    // Checks the given item range bases on the different possibilities from minimum to maximum.
    private static bool CheckItemRange(BaseTreeAgent ia,
                                      float elapsed,
                                      MinMaxRange distance,
                                      float angle) {
        PlayerBaseBehaviour baseBehaviour = (PlayerBaseBehaviour)ia;
        bool ableToThrow = false;
        float margin = 4;
        float projEstimate = 1f;
        float distMarginOfError = 0;

        PlayerController enemy = baseBehaviour.memory.GetBehaviour("EnemyTarget") as PlayerController;

        Transform teamTransform = baseBehaviour.playerController.model;
        Transform enemyTransform = enemy.model;

        if (enemy.useHead.holding && enemy.useHead.head.headType == HeadType.Tezcatlipoca) {
            distMarginOfError = baseBehaviour.memory.GetFloat("DistanceMarginOfError");
        }

        Vector3 estimatedPosition = enemyTransform.position + (enemy.locomotionController.moveDirection * projEstimate);

        float enemyDistance = Vector3.Distance(teamTransform.position, estimatedPosition) + distMarginOfError;
        if (enemyDistance < distance.rangeStart || distance.rangeEnd < enemyDistance) return false;

        // Calc the holding time based on the distance to the target
        float thrownPoint = (enemyDistance - distance.rangeStart) / (distance.rangeEnd - distance.rangeStart);
        float throwHoldingTime = baseBehaviour.data.throwHoldingTime.rangeEnd * thrownPoint +
                                 baseBehaviour.data.throwHoldingTime.rangeStart * (1 - thrownPoint);

        baseBehaviour.memory.SetValue("ThrowItem", throwHoldingTime);

        Vector3 teamPrediction = teamTransform.position + (baseBehaviour.locomotion.moveDirection * projEstimate) * (enemyDistance + distMarginOfError);

        float predictionsDistance = Vector3.Distance(estimatedPosition, teamPrediction);
        if (predictionsDistance <= margin) {
            ableToThrow = true;
        }

        return ableToThrow;
    }
}
