/*
 * Leaf tasks for a behaviour tree that drives AI player characters: each static method receives
 * the ticking agent and the elapsed time, casts the agent to PlayerBaseBehaviour (Wait alone skips
 * this), and reports Running, Succeed or Fail. Tasks pass state through the agent's string-keyed
 * memory board. Selector tasks write keys such as EnemyTarget, RandomObjective and
 * CurrentWaypoint; movement tasks read them and steer through player.locomotion, and cleanup tasks
 * reset them. Jump handling spreads over several tasks: flags set by JumpAttack or
 * ThrowItemJumping are acted on by HandlingJumpAction while airborne and cleared by EndJump on
 * landing. Some tasks also read the player.common board, team lists from player.playerManager, or
 * the match controller.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Behaviours;

/// <summary>
/// Stateless holder of task functions, all sharing the signature (BaseTreeAgent, float elapsed) →
/// NodeResult so the tree can call them alike; any state between ticks lives in the agent's memory
/// board.
/// </summary>
public class LocomotionTasks
{
    #region Utility Tasks
    /// <summary>
    /// Stops movement and wipes the whole memory board on every tick, and never finishes because it
    /// returns Running.
    /// </summary>
    internal static NodeResult DeadWithoutChecks( BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        player.locomotion.StopAgent();
        player.memory.Reset();

        return NodeResult.Running;
    }
    /// <summary>
    /// Returns Running rather than Succeed, so the node keeps the agent halted for as long as the
    /// tree stays on it; Idle is the variant that finishes at once.
    /// </summary>
    internal static NodeResult StopAgent(BaseTreeAgent ia, float elapsed)
    {
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;
        player.locomotion.StopAgent();
        
        return NodeResult.Running;
    }

    /// <summary>
    /// Picks a dodge direction from how the closest enemy's facing relates to the agent's own, then
    /// starts the dodge. ClosestEnemy must hold a PlayerController, because its model is read
    /// without a null check.
    /// </summary>
    internal static NodeResult Dodge(BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        PlayerController enemy = player.memory.GetBehaviour( "ClosestEnemy" ) as PlayerController;
        Transform         et    = enemy.model;
        Transform         pt    = player.playerController.model;

        // The sign of the cross product along the agent's up axis tells which side the enemy's
        // forward turns toward the agent's forward; it is exactly zero only when the two
        // directions are parallel.
        Vector3 cross    = Vector3.Cross( et.forward, pt.forward );
        float   heading  = Vector3.Dot( cross, pt.up );

        DodgeType dodgeType;
        // Dot of the two forward vectors: above 0.5 the two face roughly the same way (under 60
        // degrees apart), below -0.5 they face roughly opposite ways.
        float angle = Vector3.Dot( et.forward, pt.forward );

        // Example: enemy forward (0,0,1) and agent forward (0.6,0,0.8) give angle 0.8 and cross
        // (0,0.6,0), so heading is 0.6 and the dodge is Left.
        if( 0.5f < angle ){
            dodgeType = DodgeType.Left;
            if( heading > 0 ){
                dodgeType = DodgeType.Left;
            } else if ( heading < 0 ){
                dodgeType = DodgeType.Right;
            } else {
                dodgeType = DodgeType.Front;
            }
        } else if( angle < -0.5f ){
            dodgeType = DodgeType.Right;
            if( heading > 0 ){
                dodgeType = DodgeType.Left;
            } else if ( heading < 0 ){
                dodgeType = DodgeType.Right;
            } else {
                dodgeType = DodgeType.Back;
            }
        } else {
            // Between the two cones the dodge is random: the int overload of Random.Range excludes
            // its maximum, so the value is 0, 1, 2 or 3 cast to DodgeType.
            dodgeType = (DodgeType)UnityEngine.Random.Range( 0, 4 );
        }

        player.locomotion.StopAgent();

        // Stores the enemy as EnemyTarget so later tasks keep tracking the one this dodge reacted
        // to.
        player.memory.SetValue( "EnemyTarget", enemy );
        player.locomotion.Dodge( dodgeType );
        
        return NodeResult.Succeed;
    }

    /// <summary>
    /// Keeps returning Running while airborne. On reaching the ground it clears all three jump
    /// flags and releases the jump block, so the jump sequence can start again. Jumping also calls
    /// it directly.
    /// </summary>
    internal static NodeResult EndJump(BaseTreeAgent ia, float elapsed)
    {
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        NodeResult ret = NodeResult.Running;
        
        if( player.physController.isNearGround ){
            player.memory.SetValue( "IsJumping",          false );
            player.memory.SetValue( "IsJumpAttacking",    false );
            player.memory.SetValue( "IsItemJumpAttacking",false );
            player.locomotion.EndJumpBlocking();
            ret = NodeResult.Succeed;
        }

        return ret;
    }

    /// <summary>
    /// Picks a flee point away from the item stored under DangerousItem. The float stored under
    /// that same key is the radius, used both as the offset and as the search radius.
    /// </summary>
    internal static NodeResult EscapeFromDangerousItem( BaseTreeAgent ia, float elapsed ){
        NodeResult ret = NodeResult.Fail;
        
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        Vector3 position = player.playerController.model.position;

        ThrowableItem item = player.memory.GetBehaviour( "DangerousItem" ) as ThrowableItem;
        float radius = player.memory.GetFloat( "DangerousItem" );
        
        // Example: agent at (0,0,0), item at (3,0,4) and radius 5 give away = (-0.6,0,-0.8), so
        // the search is centred on (-3,0,-4).
        Vector3 away = ( position - item.transform.position ).normalized;

        Vector3 point = Vector3.zero;

        // Fails and leaves RandomObjective unchanged when RandomPoint finds no point; otherwise
        // the point becomes the objective for the move tasks.
        if( AIHelpers.RandomPoint( position + away * radius, radius, out point ) ){
            player.memory.SetValue( "RandomObjective", point );
            ret = NodeResult.Succeed;
        }

        return ret;
    }

    /// <summary>
    /// Throws at once, with no hold time set, then clears ExecuteItem, EnemyTarget and IsThrowing
    /// so the throw is not requested again on the next pass.
    /// </summary>
    internal static NodeResult ExecuteItem( BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        player.locomotion.ThrowPie( true );
        player.memory.Reset( "ExecuteItem" );
        player.memory.Reset( "EnemyTarget" );
        player.memory.Reset( "IsThrowing" );

        return NodeResult.Succeed;
    }
    /// <summary>
    /// Chases EnemyTarget by handing the enemy's transform to GoToTarget on every tick. It succeeds
    /// when within range, testing with 6.25, which is 2.5 squared. The agent position is read
    /// before the move order, so the test uses this tick's starting position.
    /// </summary>
    internal static NodeResult FollowingEnemyTarget( BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        NodeResult ret = NodeResult.Running;

        PlayerController enemy = player.memory.GetBehaviour( "EnemyTarget" ) as PlayerController;

        Vector3 position = player.playerController.model.position;
        Transform et = enemy.model;
        Vector3 targetPosition = et.position;

        player.locomotion.GoToTarget( et );
        if( AIHelpers.IsOnRange( position, targetPosition, 2.5f * 2.5f ) ){
            ret = NodeResult.Succeed;
        }
        return ret;
    }

    /// <summary>
    /// Heads for the point on the line from the enemy toward the agent, pieItemDistance.rangeStart
    /// away from the enemy. The point is rebuilt each tick, so it follows a moving enemy.
    /// </summary>
    internal static NodeResult GoToAttackThrowingPosition( BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        NodeResult ret = NodeResult.Running;

        PlayerController enemy = player.memory.GetBehaviour( "EnemyTarget" ) as PlayerController;

        Vector3 position = player.playerController.model.position;
        Transform et = enemy.model;
        Vector3 targetPosition = et.position;
        // Example: enemy at (0,0,0), agent at (10,0,0) and rangeStart 4 give the target (4,0,0).
        Vector3 direction      = targetPosition + ( position - targetPosition ).normalized * player.data.pieItemDistance.rangeStart;
        player.locomotion.GoToTarget( direction );

        if( player.locomotion.HasReachedTarget( direction ) ){
            ret = NodeResult.Succeed;
        }

        return ret;
    }

    /// <summary>
    /// Turns toward EnemyTarget by steering at its position, and stops and succeeds once IsFacing
    /// holds within data.itemAttackAngle. Without a target it clears IsThrowing to false and fails,
    /// which ends the throwing branch.
    /// </summary>
    internal static NodeResult LookToEnemyTarget( BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        NodeResult ret = NodeResult.Running;

        PlayerController enemy = player.memory.GetBehaviour( "EnemyTarget" ) as PlayerController;
        if( enemy != null ){
            Transform et = enemy.model;
            player.locomotion.GoToTarget( et.position );

            Transform pt = player.playerController.model;

            if( AIHelpers.IsFacing( pt, et, player.data.itemAttackAngle ) ){
                player.locomotion.StopAgent();
                ret = NodeResult.Succeed;
            }
        } else {
            player.memory.SetValue( "IsThrowing", false );
            ret = NodeResult.Fail;
        }

        return ret;
    }

    /// <summary>
    /// A teammate under ClosestTeammate only decides whether this succeeds; the new facing does not
    /// depend on the teammate's position.
    /// </summary>
    internal static NodeResult LookToTeammate( BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        NodeResult ret = NodeResult.Running;

        var enemy = player.memory.GetBehaviour( "ClosestTeammate" ) as PlayerController;
        if( enemy != null ){
            Transform et = enemy.model;

            Vector3 angles = player.playerController.model.eulerAngles;
            // The float overload of Random.Range includes both ends, so alpha lies in [-60,60].
            // Pushing it 30 further from zero sets the world yaw to within [-90,-30) or [30,90],
            // so the agent never faces near yaw 0. Example: alpha -10 gives yaw -40, and alpha 0
            // gives 30.
            float alpha    = UnityEngine.Random.Range( (float)-60, (float)60 );

            Debug.Log( "angle alpha is:" + alpha );

            if( alpha < 0 ){
                angles.y = (alpha - 30);
            } else {
                angles.y = (alpha + 30);
            }

            player.playerController.model.eulerAngles = angles;

            ret = NodeResult.Succeed;
        } else {
            ret = NodeResult.Fail;
        }

        return ret;
    }

    /// <summary>
    /// Walks to the point under RandomObjective while watching the enemy stored under the same key.
    /// SelectRandomEnemy and SelectRandomEnemyInEscapeTrial write both values.
    /// </summary>
    internal static NodeResult GoingToRandomObjective( BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        NodeResult ret = NodeResult.Running;

        Vector3      rp = player.memory.GetVector( "RandomObjective" );
        PlayerController enemy = player.memory.GetBehaviour( "RandomObjective" ) as PlayerController;
        player.locomotion.GoToTarget( rp );

        bool reachTarget = player.locomotion.HasReachedTarget( rp );

        // An empty or unselectable enemy makes the task fail and clear the objective on the first
        // tick the point is not yet reached. Reaching the point succeeds either way, but only a
        // valid enemy is promoted to EnemyTarget.
        bool enemyValidTarget = enemy != null && enemy.characterHealth.IsTargetSelectable();
        if( reachTarget ){
            if( enemyValidTarget ){
                player.memory.SetValue( "EnemyTarget", enemy );
            }
            player.memory.Reset( "RandomObjective" );
            ret = NodeResult.Succeed;
        } else {
            if( !enemyValidTarget ){
                player.memory.Reset( "RandomObjective" );
                ret = NodeResult.Fail;
            }
        }

        return ret;
    }

    /// <summary>
    /// Unlike MoveToTarget, it leaves RandomObjective in memory after arrival, so a later task can
    /// still read the point.
    /// </summary>
    internal static NodeResult MoveToRandomObjective( BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        NodeResult ret = NodeResult.Running;

        Vector3      rp = player.memory.GetVector( "RandomObjective" );
        player.locomotion.GoToTarget( rp );

        bool reachTarget = player.locomotion.HasReachedTarget( rp );

        if( reachTarget ){
            ret = NodeResult.Succeed;
        }

        return ret;
    }
    
    /// <summary>
    /// Paired with SelectPositionForThrowingAttack. On arrival it re-checks ClosestEnemy: a valid
    /// one becomes EnemyTarget and turns on IsThrowing.
    /// </summary>
    internal static NodeResult MoveToRandomObjectiveToThrow( BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        NodeResult ret = NodeResult.Running;

        Vector3      rp = player.memory.GetVector( "RandomObjective" );
        player.locomotion.GoToTarget( rp );

        bool reachTarget = player.locomotion.HasReachedTarget( rp );

        if( reachTarget ){
            PlayerController enemy = player.memory.GetBehaviour( "ClosestEnemy" ) as PlayerController;
            if( enemy != null && enemy.characterHealth.IsTargetSelectable() ){
                player.memory.SetValue( "EnemyTarget", enemy );
                player.memory.SetValue( "IsThrowing", true );
                ret = NodeResult.Succeed;
            } else {
                ret = NodeResult.Fail;
            }
            // Runs on arrival whether or not an enemy was found, so a throw request is consumed
            // once and never retried from a stale position.
            player.memory.SetValue( "MustThrowAttack", false );
            player.memory.Reset( "RandomObjective" );
        }

        return ret;
    }
    
    internal static NodeResult MoveToTarget( BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        NodeResult ret = NodeResult.Running;

        Vector3      rp = player.memory.GetVector( "RandomObjective" );
        player.locomotion.GoToTarget( rp );

        bool reachTarget = player.locomotion.HasReachedTarget( rp );

        if( reachTarget ){
            player.memory.Reset( "RandomObjective" );
            ret = NodeResult.Succeed;
        }

        return ret;
    }

    /// <summary>
    /// Sets IsJumping on every tick until arrival and never clears it here; EndJump clears it once
    /// the jump lands.
    /// </summary>
    internal static NodeResult MoveToTargetUsingJump( BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        NodeResult ret = NodeResult.Running;

        Vector3      rp = player.memory.GetVector( "RandomObjective" );
        player.locomotion.GoToTarget( rp );

        bool reachTarget = player.locomotion.HasReachedTarget( rp );

        if( reachTarget ){
            player.memory.Reset( "RandomObjective" );
            ret = NodeResult.Succeed;
        } else {
            player.memory.SetValue( "IsJumping", true );
        }

        return ret;
    }

    /// <summary>
    /// While a jump attack is allowed, it fires whichever of the melee and item attacks is flagged
    /// in memory and succeeds. Otherwise it succeeds only when near the ground, so an airborne
    /// agent that cannot attack yet gets Fail.
    /// </summary>
    internal static NodeResult HandlingJumpAction( BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        NodeResult ret = NodeResult.Succeed;

        if( player.locomotion.CanJumpAttack() ){
            if( player.memory.GetBool( "IsJumpAttacking" ) ){
                player.locomotion.Attack( true );
            }
            if( player.memory.GetBool( "IsItemJumpAttacking" ) ){
                player.locomotion.ThrowPie( true );
            }
            ret = NodeResult.Succeed;
        } else {
            ret = player.physController.isNearGround?NodeResult.Succeed:NodeResult.Fail;
        }

        return ret;
    }

    internal static NodeResult Idle(BaseTreeAgent ia, float elapsed)
    {
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;
        player.locomotion.StopAgent();

        return NodeResult.Succeed;
    }
    /// <summary>
    /// Only arms the flag that HandlingJumpAction acts on; it fails when the physics controller
    /// reports that a jump is not possible.
    /// </summary>
    internal static NodeResult JumpAttack( BaseTreeAgent ia, float elapsed )
    {
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        var ret = NodeResult.Fail;
        if( player.physController.CanJump() ){
            player.memory.SetValue( "IsJumpAttacking", true );
            ret = NodeResult.Succeed;
        }
        
        return ret;
    }

    /// <summary>
    /// The two checks are not exclusive: if the agent can jump-attack and is also near the ground
    /// on the same tick, the jump is released and then ended, and the result is Fail.
    /// </summary>
    internal static NodeResult Jumping(BaseTreeAgent ia, float elapsed)
    {
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        NodeResult ret = NodeResult.Running;
        
        if( player.locomotion.CanJumpAttack() ){
            player.locomotion.ReleaseJump();
            ret = NodeResult.Succeed;
        }

        if( player.physController.isNearGround ){
            // EndJump is called for its side effects; its result is dropped because landing here
            // always reports Fail.
            EndJump( player, elapsed );
            ret = NodeResult.Fail;
        }

        return ret;
    }

    internal static NodeResult RemoveEnemyTarget( BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;
        
        player.locomotion.StopAgent();
        player.memory.Reset( "EnemyTarget" );

        return NodeResult.Succeed;
    }
    /// <summary>
    /// Clears TeamLostHead along with the objective, so both go away in one step.
    /// </summary>
    internal static NodeResult RemoveRandomObjective( BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;
        
        player.memory.Reset( "RandomObjective" );
        player.memory.Reset( "TeamLostHead" );
        return NodeResult.Succeed;
    }

    /// <summary>
    /// Same effect as DeadWithoutChecks: it stops and empties memory on each tick and stays
    /// Running.
    /// </summary>
    internal static NodeResult ResetActions(BaseTreeAgent ia, float elapsed)
    {
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;
        player.locomotion.StopAgent();
        player.memory.Reset();
        
        return NodeResult.Running;
    }

    /// <summary>
    /// Clears only the three decision keys, including the MustResetDecisions request itself, so the
    /// reset does not trigger again; the rest of memory is kept.
    /// </summary>
    internal static NodeResult ResetDecisions(BaseTreeAgent ia, float elapsed)
    {
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        player.memory.Reset( "EnemyTarget" );
        player.memory.Reset( "RandomObjective" );
        player.memory.Reset( "MustResetDecisions" );
        
        return NodeResult.Succeed;
    }

    /// <summary>
    /// Takes the enemy from player.common rather than from the agent's own memory, and uses it only
    /// if it can be targeted. Failing also stops the agent.
    /// </summary>
    internal static NodeResult RetrieveEnemyFromCommon( BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        NodeResult ret = NodeResult.Fail;

        PlayerController enemy = player.common.GetBehaviour( "RandomEnemy" ) as PlayerController;
        if( enemy != null && enemy.characterHealth.IsTargetSelectable() ){
            player.memory.SetValue( "EnemyTarget", enemy );
            ret = NodeResult.Succeed;
        } else {
            player.locomotion.StopAgent();
        }

        return ret;
    }

    /// <summary>
    /// Promotes ClosestEnemy to EnemyTarget when targetable; otherwise it halts the agent and
    /// fails.
    /// </summary>
    internal static NodeResult SelectClosestEnemy( BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        NodeResult ret = NodeResult.Fail;

        PlayerController enemy = player.memory.GetBehaviour( "ClosestEnemy" ) as PlayerController;
        if( enemy != null && enemy.characterHealth.IsTargetSelectable() ){
            player.memory.SetValue( "EnemyTarget", enemy );
            ret = NodeResult.Succeed;
        } else {
            player.locomotion.StopAgent();
        }

        return ret;
    }
    
    /// <summary>
    /// Targets the spawner's position only while it holds an item, so an emptied spawner is
    /// skipped.
    /// </summary>
    internal static NodeResult SelectClosestItem( BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        NodeResult ret = NodeResult.Fail;

        ItemSpawner item = player.memory.GetBehaviour( "ClosestItem" ) as ItemSpawner;
        if( item != null && item.HasItem() ){
            player.memory.SetValue( "RandomObjective", item.transform.position );
            ret = NodeResult.Succeed;
        } else {
            player.locomotion.StopAgent();
        }

        return ret;
    }


    /// <summary>
    /// Chooses a throwing spot on the enemy-to-agent line, at the rangeStart of the throwing
    /// distance for the held item's type. It sets MustThrowAttack for MoveToRandomObjectiveToThrow.
    /// </summary>
    internal static NodeResult SelectPositionForThrowingAttack( BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        NodeResult ret = NodeResult.Fail;
        
        PlayerController enemy = player.memory.GetBehaviour( "ClosestEnemy" ) as PlayerController;
        if( enemy != null && enemy.characterHealth.IsTargetSelectable() ){
            float throwingDistance = player.data.GetThrowingDistance( player.playerController.useItem.GetItemType() ).rangeStart;

            Vector3 myPosition = player.playerController.model.position;
            Vector3 eeemyposition = enemy.model.position;
            Vector3 direction = ( myPosition - eeemyposition ).normalized;
            // Example: agent at (0,0,10), enemy at (0,0,0) and distance 6 give the target (0,0,6).
            Vector3 target = eeemyposition + ( direction * throwingDistance );
            Vector3 position;
            // When IsOverValidPoint rejects the target, the agent's current position is used, so
            // the following move arrives at once and the throw happens from where the agent
            // stands.
            if( !AIHelpers.IsOverValidPoint( target, out position ) ){
                position = myPosition;
            }
            player.memory.SetValue( "MustThrowAttack", true );
            player.memory.SetValue( "RandomObjective", position );
            ret = NodeResult.Succeed;
        } else {
            player.locomotion.StopAgent();
        }

        return ret;
    }

    /// <summary>
    /// CurrentWaypoint holds the index as a float, and -1 means no waypoint yet, in which case the
    /// closest waypoint is the start. It always succeeds and writes both the new objective and the
    /// new index.
    /// </summary>
    internal static NodeResult SelectNextRandomWaypoint( BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        WaypointRoute waypointRoute = player.common.GetBehaviour( "PatrollingRoute" ) as WaypointRoute;

        int currentIdx = (int)player.memory.GetFloat( "CurrentWaypoint" );
        if( currentIdx == -1 ){
            currentIdx = AIHelpers.GetClosestWaypoint( waypointRoute, player.playerController );
        }
        int nextWaypointIdx = waypointRoute.GetNextRandomWaypointIdx( currentIdx );

        Vector3 nextWaypointPosition = waypointRoute.GetWaypoint( nextWaypointIdx );
            
        player.locomotion.StopAgent();
        player.memory.SetValue( "RandomObjective", nextWaypointPosition );
        player.memory.SetValue( "CurrentWaypoint", (float)nextWaypointIdx );
        
        return NodeResult.Succeed;
    }

    /// <summary>
    /// Keeps an idle timer in the float slot under RandomObjective. After more than 2 seconds it
    /// asks SelectNextWaypoint for the next point and succeeds whether or not one was found.
    /// </summary>
    internal static NodeResult ScheduleNextWaypoint( BaseTreeAgent ia, float elapsed ){
        NodeResult ret = NodeResult.Fail;

        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        float idleTime = player.memory.GetFloat( "RandomObjective" );
        idleTime += elapsed;

        var maxTimeInIdle = 2f;

        // Example: with 0.5 s per tick the timer reads 0.5, 1.0, 1.5, 2.0 and 2.5, and fires on
        // the fifth tick because 2.0 is not above the limit.
        if( maxTimeInIdle < idleTime ){
            SelectNextWaypoint( ia, elapsed );
            idleTime = 0;
            ret = NodeResult.Succeed;
        }

        player.memory.SetValue( "RandomObjective", idleTime );
        return ret;
    }

    /// <summary>
    /// Same index handling as SelectNextRandomWaypoint, but it follows the route's own order. At
    /// the end of the route, where HasNextWaypoint is false, it fails and leaves memory unchanged.
    /// </summary>
    internal static NodeResult SelectNextWaypoint( BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        NodeResult ret = NodeResult.Fail;

        WaypointRoute waypointRoute = player.common.GetBehaviour( "PatrollingRoute" ) as WaypointRoute;

        int currentIdx = (int)player.memory.GetFloat( "CurrentWaypoint" );
        if( currentIdx == -1 ){
            currentIdx = AIHelpers.GetClosestWaypoint( waypointRoute, player.playerController );
        }
        if( waypointRoute.HasNextWaypoint( currentIdx ) ){
            
            int nextWaypointIdx = waypointRoute.GetNextWaypointIdx( currentIdx );
            
            Vector3 nextWaypointPosition = waypointRoute.GetWaypoint( nextWaypointIdx );
            
            player.locomotion.StopAgent();
            player.memory.SetValue( "RandomObjective", nextWaypointPosition );
            player.memory.SetValue( "CurrentWaypoint", (float)nextWaypointIdx );
            ret = NodeResult.Succeed;
        }

        return ret;
    }

    internal static NodeResult SelectPositionHome( BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        Vector3 homeLocation = player.memory.GetVector( "HomeLocation" );
        player.memory.SetValue( "RandomObjective", homeLocation );
        
        return NodeResult.Succeed;
    }

    /// <summary>
    /// Despite the variable name, the team is looked up by the agent's own colour and its enemies
    /// list is used. One random pick is made; if that enemy is not targetable the task fails
    /// without trying another.
    /// </summary>
    internal static NodeResult SelectRandomEnemy( BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        NodeResult ret = NodeResult.Fail;
        
        TeamColor enemyTeam = player.playerController.teamColor;

        GameTeam team = player.playerManager.GetTeam( enemyTeam );
        List<PlayerController> teamList = team.enemies;

        if( 0 < teamList.Count ){
            int idx          = UnityEngine.Random.Range( 0, teamList.Count );
            var randomEnemy = teamList[ idx ];
            if( randomEnemy.characterHealth.IsTargetSelectable() ){
                player.locomotion.StopAgent();
                // Both the position, taken once here and not updated, and the controller are
                // stored under RandomObjective, as GoingToRandomObjective expects.
                player.memory.SetValue( "RandomObjective", randomEnemy.model.position );
                player.memory.SetValue( "RandomObjective", randomEnemy );
                ret = NodeResult.Succeed;
            }
        }

        return ret;
    }

    internal static NodeResult SelectRandomEnemyInEscapeTrial( BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        NodeResult ret = NodeResult.Fail;
        
        TeamColor enemyTeam = player.playerController.teamColor;

        GameTeam team = player.playerManager.GetTeam( enemyTeam );
        List<PlayerController> teamList = team.enemies;

        if( 0 < teamList.Count ){
            int idx          = UnityEngine.Random.Range( 0, teamList.Count );
            var randomEnemy = teamList[ idx ];
            if( randomEnemy.characterHealth.IsTargetSelectable() ){
                player.locomotion.StopAgent();
                // Aims 10 units ahead of the enemy along its facing, instead of at the enemy
                // itself.
                player.memory.SetValue( "RandomObjective", randomEnemy.model.position + randomEnemy.model.forward * 10 );
                player.memory.SetValue( "RandomObjective", randomEnemy );
                ret = NodeResult.Succeed;
            }
        }

        return ret;
    }

    internal static NodeResult SelectRandomWinnerAsEnemy( BaseTreeAgent ia, float elapsed ){
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        NodeResult ret = NodeResult.Fail;

        TeamColor enemyTeam = TeamColor.None;
        // The direct cast requires a MatchController_Points; any other controller type throws
        // InvalidCastException.
        MatchController_Points matchHandler = (MatchController_Points)player.matchController;
        enemyTeam = matchHandler.GetLastScoringTeam();

        GameTeam team = player.playerManager.GetTeam( enemyTeam );
        List<PlayerController> teamList = team.players;
        
        int idx          = UnityEngine.Random.Range( 0, teamList.Count );
        // The random index is drawn before the list size is checked, so the count test is what
        // prevents indexing an empty players list.
        var randomEnemy = 0 < teamList.Count ? teamList[ idx ] : null;
        if( randomEnemy != null && randomEnemy.characterHealth.IsTargetSelectable() ){
            player.memory.SetValue( "EnemyTarget", randomEnemy );
            ret = NodeResult.Succeed;
        } else {
            player.locomotion.StopAgent();
        }

        return ret;
    }

    internal static NodeResult SimpleAttack(BaseTreeAgent ia, float elapsed)
    {
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;
        
        player.locomotion.Attack( true );

        return NodeResult.Succeed;
    }

    internal static NodeResult SlideAttack(BaseTreeAgent ia, float elapsed)
    {
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;
        
        player.locomotion.SlideAttack( true );

        return NodeResult.Succeed;
    }

    internal static NodeResult StartJump(BaseTreeAgent ia, float elapsed)
    {
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;
        
        player.locomotion.StartJump();

        return NodeResult.Succeed;
    }

    /// <summary>
    /// The hold time, which ThrowItemHoldTime receives, comes from the float stored under the
    /// ThrowItem key.
    /// </summary>
    internal static NodeResult ThrowItem(BaseTreeAgent ia, float elapsed)
    {
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;
        
        player.locomotion.ThrowPie( true );
        player.locomotion.ThrowItemHoldTime( player.memory.GetFloat( "ThrowItem" ) );
        player.memory.Reset( "EnemyTarget" );
        player.memory.Reset( "IsThrowing" );

        return NodeResult.Succeed;
    }

    internal static NodeResult ThrowItemRandomForce(BaseTreeAgent ia, float elapsed)
    {
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;
        
        player.locomotion.ThrowPie( true );
        
        // The float overload of Random.Range makes the hold time lie between rangeStart and
        // rangeEnd, both ends included.
        float throwForce = UnityEngine.Random.Range( player.data.throwHoldingTime.rangeStart, player.data.throwHoldingTime.rangeEnd );
        player.locomotion.ThrowItemHoldTime( throwForce );
        player.memory.Reset( "EnemyTarget" );
        player.memory.Reset( "IsThrowing" );

        return NodeResult.Succeed;
    }

    /// <summary>
    /// Refuses while IsItemJumpAttacking is already set, so only one item jump attack can be
    /// pending until EndJump clears it.
    /// </summary>
    internal static NodeResult ThrowItemJumping(BaseTreeAgent ia, float elapsed)
    {
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        var ret = NodeResult.Fail;
        if( player.physController.CanJump() && !player.memory.GetBool( "IsItemJumpAttacking" ) ){
            player.memory.SetValue( "IsItemJumpAttacking", true );
            ret = NodeResult.Succeed;
        }
        
        return ret;
    }

    internal static NodeResult Wait(BaseTreeAgent ia, float elapsed)
    {
        return NodeResult.Succeed;
    }

    /// <summary>
    /// Adds elapsed to AccumIdleTime and checks the total IncValue returns. Past 2 seconds it
    /// resets the counter and succeeds, so the next wait starts from zero.
    /// </summary>
    internal static NodeResult WaitForTeammate(BaseTreeAgent ia, float elapsed)
    {
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        NodeResult ret = NodeResult.Running;

        float idleTime = player.memory.IncValue( "AccumIdleTime", elapsed );

        var maxTimeInIdle = 2f;

        if( maxTimeInIdle < idleTime ){
            player.memory.Reset( "AccumIdleTime" );
            ret = NodeResult.Succeed;
        }

        return ret;
    }

    /// <summary>
    /// Issues a single move order toward a random point within 10 units of HomeLocation. It
    /// succeeds as soon as the order is given, without waiting for arrival.
    /// </summary>
    internal static NodeResult WanderToRandom(BaseTreeAgent ia, float elapsed)
    {
        PlayerBaseBehaviour player = (PlayerBaseBehaviour)ia;

        NodeResult ret = NodeResult.Fail;

        MemoryBoard mb = player.memory;
        
        Vector3 itemPosition;
        if( AIHelpers.RandomPoint( mb.GetVector( "HomeLocation" ), 10f, out itemPosition ) ){
            player.locomotion.GoToTarget( itemPosition );
            ret = NodeResult.Succeed;
        }
        
        // AccumWandererTime is reset to 0 whether or not a point was found.
        mb.SetValue( "AccumWandererTime", 0f );

        return ret;
    }
    #endregion
}
