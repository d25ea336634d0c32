/// <summary>
/// Sets up a bot for a capture-the-head mode by building a behaviour tree of named nodes, each
/// pairing an optional condition with a task. Conditions and tasks come from the Conditions,
/// LocomotionTasks, TeamHeadTasks and CTHTasks sets. Start prepares the head and locomotion memory
/// before the base start-up and then hooks CleanLastState to the tree's PreExecution event.
/// OnDestroy removes that same hook. The hook releases held locomotion inputs, while
/// ProcessWaitingTasks clears the jump and interceptor flags kept in memory.
/// </summary>
public class CTH_BasicBehaviour : PlayerBaseBehaviour
{
    protected override void Start()
    {
        // Both memory sets are prepared before base.Start runs, so they are in place before any
        // base start-up work.
        InitializeMemoryForHeads();
        InitializeMemoryForLocomotionTasks();
        base.Start();
        // The handler is attached after base.Start, and OnDestroy detaches the same method, so the
        // subscription is balanced.
        tree.PreExecution += CleanLastState;
    }

    protected override void OnDestroy()
    {
        // Only the PreExecution handler is removed here; no other teardown is done in this
        // override.
        tree.PreExecution -= CleanLastState;
    }

    /// <summary>
    /// Children find their parent by its string name, so each parent is added before any child that
    /// names it, starting with "root". Every node name in this tree is distinct.
    /// </summary>
    protected override void InitializeBehaviour()
    {
        tree.CreateRoot("root", Behaviours.NodeType.Selector_Priority, null, null);

        // Death, celebration and blocking actions are the first three root children, ahead of
        // every objective or combat branch.
        tree.AddChild("root", "dead", Behaviours.NodeType.Action, Conditions.IsDead, TeamHeadTasks.ResetActionsOnDeath);
        tree.AddChild("root", "celebrating", Behaviours.NodeType.Action, Conditions.IsCelebrating, LocomotionTasks.Idle);
        tree.AddChild("root", "blocked", Behaviours.NodeType.Action, Conditions.IsPerfomingABlockingAction, LocomotionTasks.Wait);

        // The receive branch tests IsReceiveHeadInvalid first, and CancelReceiveTheBall runs when
        // it holds. Otherwise the unconditioned ReceiveTheBall runs.
        tree.AddChild("root", "receive_the_ball", Behaviours.NodeType.Selector_Priority, Conditions.MustReceiveHead, null);
        tree.AddChild("receive_the_ball", "is_rtb_valid", Behaviours.NodeType.Action, Conditions.IsReceiveHeadInvalid, TeamHeadTasks.CancelReceiveTheBall);
        tree.AddChild("receive_the_ball", "go_to_rtb_pos", Behaviours.NodeType.Action, null, TeamHeadTasks.ReceiveTheBall);

        // This Sequence has four unconditioned actions for the phases of a jump, in order: start,
        // jumping, handling, end. The IsJumping condition on the parent gates all four.
        tree.AddChild("root", "jump_process", Behaviours.NodeType.Sequence, Conditions.IsJumping, null);
        tree.AddChild("jump_process", "start_jumping", Behaviours.NodeType.Action, null, LocomotionTasks.StartJump);
        tree.AddChild("jump_process", "jumping", Behaviours.NodeType.Action, null, LocomotionTasks.Jumping);
        tree.AddChild("jump_process", "handling", Behaviours.NodeType.Action, null, LocomotionTasks.HandlingJumpAction);
        tree.AddChild("jump_process", "end_jumping", Behaviours.NodeType.Action, null, LocomotionTasks.EndJump);

        tree.AddChild("root", "needs_reset", Behaviours.NodeType.Action, Conditions.MustResetDecisions, LocomotionTasks.ResetDecisions);
        tree.AddChild("root", "dodge", Behaviours.NodeType.Action, Conditions.ShouldDodge, LocomotionTasks.Dodge);

        // The switch branch has a single unconditioned child, so it goes to the switch whenever
        // MustActivateSwitch holds.
        tree.AddChild("root", "must_activate_switch", Behaviours.NodeType.Selector_Priority, Conditions.MustActivateSwitch, null);
        tree.AddChild("must_activate_switch", "going_to_switch", Behaviours.NodeType.Action, null, CTHTasks.GoingToSwitch);

        // Within the target branch, an invalid target is removed first. Attack options follow from
        // item use down to melee, and the unconditioned follow_target comes last.
        tree.AddChild("root", "has_target", Behaviours.NodeType.Selector_Priority, Conditions.HasEnemyTarget, null);
        tree.AddChild("has_target", "target_died", Behaviours.NodeType.Action, Conditions.IsEnemyInvalidInHeadModes, LocomotionTasks.RemoveEnemyTarget);
        tree.AddChild("has_target", "execute_item", Behaviours.NodeType.Action, Conditions.CanExecuteItem, LocomotionTasks.ExecuteItem);
        tree.AddChild("has_target", "item_attack", Behaviours.NodeType.Action, Conditions.IsAtItemRange, LocomotionTasks.ThrowItem);
        tree.AddChild("has_target", "jump_attack", Behaviours.NodeType.Action, Conditions.IsAbleToJumpAttack, LocomotionTasks.JumpAttack);
        tree.AddChild("has_target", "slide_attack", Behaviours.NodeType.Action, Conditions.IsAbleToSlideAttack, LocomotionTasks.SlideAttack);
        tree.AddChild("has_target", "simple_attack", Behaviours.NodeType.Action, Conditions.IsAtMeleeRange, LocomotionTasks.SimpleAttack);
        tree.AddChild("has_target", "follow_target", Behaviours.NodeType.Action, null, TeamHeadTasks.FollowingEnemyTargetInCTH);

        tree.AddChild("root", "has_head_rand_obj", Behaviours.NodeType.Selector_Priority, Conditions.HasHeadRandomObjective, null);
        tree.AddChild("has_head_rand_obj", "invalid_hro", Behaviours.NodeType.Action, Conditions.IsHeadRandomObjectiveInvalid, TeamHeadTasks.RemoveHeadRandomObjective);
        tree.AddChild("has_head_rand_obj", "going_to_hro", Behaviours.NodeType.Action, null, TeamHeadTasks.GoingToHeadRandomObjective);

        tree.AddChild("root", "has_rand_obj", Behaviours.NodeType.Selector_Priority, Conditions.HasRandomObjective, null);
        tree.AddChild("has_rand_obj", "invalid_ro", Behaviours.NodeType.Action, Conditions.IsRandomObjectiveInvalid, LocomotionTasks.RemoveRandomObjective);
        tree.AddChild("has_rand_obj", "going_to_ro", Behaviours.NodeType.Action, null, LocomotionTasks.GoingToRandomObjective);

        // After a score, our side's scoring fetches an enemy. The other side's scoring picks one
        // of three responses through a Selector_Random node.
        tree.AddChild("root", "point_scored", Behaviours.NodeType.Selector_Priority, Conditions.AfterScore, null);
        tree.AddChild("point_scored", "our_team_scored", Behaviours.NodeType.Action, Conditions.OurTeamScored, LocomotionTasks.RetrieveEnemyFromCommon);
        tree.AddChild("point_scored", "other_team_scored", Behaviours.NodeType.Selector_Random, Conditions.OtherTeamScored, null);
        tree.AddChild("other_team_scored", "retreat_to_evade", Behaviours.NodeType.Action, null, TeamHeadTasks.SelectPositionEvade);
        tree.AddChild("other_team_scored", "retreat_to_home", Behaviours.NodeType.Action, null, LocomotionTasks.SelectPositionHome);
        tree.AddChild("other_team_scored", "no_retreat", Behaviours.NodeType.Action, null, LocomotionTasks.SelectClosestEnemy);

        // RetrieveEnemyFromCommon is also used by our_team_scored and random_enemy, so a change to
        // it affects all three branches.
        tree.AddChild("root", "no_head_available", Behaviours.NodeType.Action, Conditions.HeadNotAvailable, LocomotionTasks.RetrieveEnemyFromCommon);

        // Each reaction child checks one named threat (agyo, badb, namazu, skadi, zeus) and runs
        // its own escape or handling task.
        tree.AddChild("root", "head_requires_reaction", Behaviours.NodeType.Selector_Priority, Conditions.IsHeadReactionRequired, null);
        tree.AddChild("head_requires_reaction", "avoid_agyo", Behaviours.NodeType.Action, Conditions.IsAgyoNearBy, TeamHeadTasks.EscapeFromAgyoExplosion);
        tree.AddChild("head_requires_reaction", "avoid_badb", Behaviours.NodeType.Action, Conditions.IsBadbNearBy, TeamHeadTasks.HandleBadb);
        tree.AddChild("head_requires_reaction", "avoid_namazu", Behaviours.NodeType.Action, Conditions.IsNamazuNearBy, TeamHeadTasks.JumpToAvoidAttack);
        tree.AddChild("head_requires_reaction", "avoid_skadi", Behaviours.NodeType.Action, Conditions.IsSkadiNearBy, TeamHeadTasks.EscapeFromSkadiExplosion);
        tree.AddChild("head_requires_reaction", "avoid_zeus", Behaviours.NodeType.Action, Conditions.IsZeusNearBy, TeamHeadTasks.EscapeFromZeusLightningBolts);

        tree.AddChild("root", "item_requires_reaction", Behaviours.NodeType.Action, Conditions.IsItemReactionRequired, LocomotionTasks.EscapeFromDangerousItem);

        // When nobody holds the head, get_head is tried if IsCloserToHead holds. Otherwise a
        // random choice is made among four positioning or enemy-selection tasks.
        tree.AddChild("root", "nobody_has_head", Behaviours.NodeType.Selector_Priority, Conditions.NobodyHasHead, null);
        tree.AddChild("nobody_has_head", "get_head", Behaviours.NodeType.Action, Conditions.IsCloserToHead, TeamHeadTasks.GetHead);
        tree.AddChild("nobody_has_head", "select_rand_obj", Behaviours.NodeType.Selector_Random, null, null);
        tree.AddChild("select_rand_obj", "pos_closer_head_enemy", Behaviours.NodeType.Action, null, TeamHeadTasks.SelectPositionEnemyCloserToHead);
        tree.AddChild("select_rand_obj", "random_enemy", Behaviours.NodeType.Action, null, LocomotionTasks.RetrieveEnemyFromCommon);
        tree.AddChild("select_rand_obj", "head_competition", Behaviours.NodeType.Action, null, TeamHeadTasks.SelectPositionGetAway);
        tree.AddChild("select_rand_obj", "pos_protection", Behaviours.NodeType.Action, null, CTHTasks.SelectPositionBaseProtection);

        tree.AddChild("root", "enemy_has_head", Behaviours.NodeType.Selector_Priority, Conditions.EnemyHasHead, null);
        // This branch uses the same IsCloserToHead condition as get_head. Here it decides between
        // choosing the holder and SelectEnemyCloserToHead.
        tree.AddChild("enemy_has_head", "select_holder", Behaviours.NodeType.Action, Conditions.IsCloserToHead, TeamHeadTasks.SelectHeadHolder);
        tree.AddChild("enemy_has_head", "attack_closest", Behaviours.NodeType.Action, null, TeamHeadTasks.SelectEnemyCloserToHead);

        // team_has_head splits into score_to_win, gated by HasHead, and the unconditioned
        // defense_teammate. A teammate of the holder therefore falls to defense_teammate.
        tree.AddChild("root", "team_has_head", Behaviours.NodeType.Selector_Priority, Conditions.TeamHasHead, null);
        tree.AddChild("team_has_head", "score_to_win", Behaviours.NodeType.Selector_Priority, Conditions.HasHead, null);
        // Dangerous heads are checked before any pass or scoring move. TeamHeadTasks.HandleBadb is
        // shared with avoid_badb above.
        tree.AddChild("score_to_win", "dangerous_head", Behaviours.NodeType.Selector_Priority, Conditions.IsHeadDangerous, null);
        tree.AddChild("dangerous_head", "handle_agyo", Behaviours.NodeType.Action, Conditions.IsHoldingAgyo, CTHTasks.HandleAgyoInCTH);
        tree.AddChild("dangerous_head", "handle_badb", Behaviours.NodeType.Action, Conditions.IsHoldingBadb, TeamHeadTasks.HandleBadb);
        tree.AddChild("dangerous_head", "handle_bastet", Behaviours.NodeType.Action, Conditions.IsHoldingBastet, TeamHeadTasks.HandleBastet);
        tree.AddChild("dangerous_head", "handle_skadi", Behaviours.NodeType.Action, Conditions.IsHoldingSkadi, TeamHeadTasks.HandleSkadi);
        tree.AddChild("dangerous_head", "handle_zeus", Behaviours.NodeType.Action, Conditions.IsHoldingZeus, TeamHeadTasks.HandleZeus);
        // The pass to a teammate is listed before auto_pass and the score selector.
        tree.AddChild("score_to_win", "throw_to_teammate", Behaviours.NodeType.Action, Conditions.IsTeammateCloserToScore, CTHTasks.ThrowHeadToTeammateInCTH);
        tree.AddChild("score_to_win", "auto_pass", Behaviours.NodeType.Action, Conditions.IsScoreFarEnough, CTHTasks.ThrowHeadToSelfInCTH);
        // The score selector has no condition. It goes to score while IsPlinthAvailable holds, and
        // otherwise picks one escape positioning at random.
        tree.AddChild("score_to_win", "score", Behaviours.NodeType.Selector_Priority, null, null);
        tree.AddChild("score", "go_to_score", Behaviours.NodeType.Action, Conditions.IsPlinthAvailable, CTHTasks.GoToScore);
        tree.AddChild("score", "escape", Behaviours.NodeType.Selector_Random, null, null);
        tree.AddChild("escape", "teammate_protection", Behaviours.NodeType.Action, null, TeamHeadTasks.SelectTeammatePosition);
        tree.AddChild("escape", "evade_with_head", Behaviours.NodeType.Action, null, TeamHeadTasks.SelectPositionToEvadeWithHead);
        tree.AddChild("escape", "retreat_to_furthest", Behaviours.NodeType.Action, null, TeamHeadTasks.SelectFurthestPositionToEscape);
        // The same SelectEnemyCloserToHead task is used by attack_closest under enemy_has_head.
        tree.AddChild("team_has_head", "defense_teammate", Behaviours.NodeType.Action, null, TeamHeadTasks.SelectEnemyCloserToHead);

        // idle is the last root child and has no condition, unlike the root children added before
        // it.
        tree.AddChild("root", "idle", Behaviours.NodeType.Action, null, LocomotionTasks.Idle);
    }

    /// <summary>
    /// Runs on the tree's PreExecution event. It clears attack, slide, jump, head-throw, pie-throw
    /// and dodge inputs on locomotion, so none carries over from the previous pass unless a task
    /// sets it again.
    /// </summary>
    private void CleanLastState()
    {
        locomotion.Attack(false);
        locomotion.SlideAttack(false);
        locomotion.StopJump();
        // Both throw flags are passed as false, which clears the head throw as the other calls do
        // for their actions.
        locomotion.ThrowHead(false, false);
        locomotion.ThrowPie(false);
        locomotion.StopDodging();
    }

    /// <summary>
    /// Overrides the base waiting-task hook by resetting four memory flags rather than running a
    /// task.
    /// </summary>
    protected override void ProcessWaitingTasks()
    {
        // All four keys get false, so jump, jump-attack, item jump-attack and interceptor state
        // does not persist in memory after this call.
        memory.SetValue("IsJumping", false);
        memory.SetValue("IsJumpAttacking", false);
        memory.SetValue("IsItemJumpAttacking", false);
        memory.SetValue("ExistInterceptor", false);
    }
}
