using System;
using UnityEngine;

[Serializable]
public class AIProfile : ScriptableObject
{
    private const float DEFAULT_PIE_RANGE = 14;
    private const float DEFAULT_PIE_JUMPING_RANGE = 19;

    [Header("General behaviour properties")]
    public bool isAbleToDodge;
    public bool isAbleToExecuteItems;
    public bool isAbleToGrabHead;
    public bool isAbleToGrabItems;
    public bool isAbleToJumpAttack;
    public bool isAbleToSlide;
    public bool isAbleToReactToItems;
    public bool isAbleToReceiveTeamPass;
    public bool isAbleToThrowHead;
    public bool isAbleToThrowItems;
    public bool isAbleToThrowPiesWhileJumping;
    public bool chaseHeadHolderIfAllFails;

    [Range(0f, 1f)]
    public float jumpAttackProbability = .1f;
    public float jumpAttackAngle = 80;
    [MinMaxRange(0, 6)]
    public MinMaxRange jumpAttackRange;
    [MinMaxRange(-2, 2)]
    public MinMaxRange jumpAttackRandomOffset;

    [Range(0, 1)]
    public float slideAttackProbability = .6f;
    public float slideAttackAngle = 90f;
    [MinMaxRange(0, 10)]
    public MinMaxRange slideAttackRange;
    [MinMaxRange(-2, 2)]
    public MinMaxRange slideAttackRandomOffset;

    [Range(0, 1)]
    public float grabHeadProbability = 1;
    [Range(0, 10)]
    public float minHeadHoldingTime = 2;

    [Range(1, 2)]
    public float headThrowingDistanceMargin = 1.3f;
    [Range(0, 1)]
    public float throwHeadProbability = .01f;
    public float throwHeadAngle = 20;

    [MinMaxRange(0, 6)]
    public MinMaxRange agyoReactionTime;
    public float agyoSafeDistance = 12;
    public float agyoArtifactSafeDistance = 12;

    [MinMaxRange(0, 2)]
    public MinMaxRange bastetReactionTime;
    [Range(0, 1)]
    public float badbReactionProbability = 1;

    public float pieArtifactSafeDistance = 12;

    [MinMaxRange(0, 6)]
    public MinMaxRange skadiReactionTime;
    public float skadiSafeDistance = 30;
    public float skadiArtifactSafeDistance = 30;

    [MinMaxRange(0, 6)]
    public MinMaxRange zeusReactionTime;
    public float zeusSafeDistance = 8;

    [MinMaxRange(0, 5)]
    public MinMaxRange tezcatlipocaAttackError;
    [MinMaxRange(0, 90)]
    public MinMaxRange tezcatlipocaAngleError;

    public float itemAttackAngle = 20;

    [Range(0, 1)]
    public float grabItemProbability;

    [Range(0, 1)]
    public float throwItemProbability = .01f;
    [MinMaxRange(0, 1)]
    public MinMaxRange throwHoldingTime;

    [Range(0, 1)]
    public float executeItemProbability = .01f;
    public float minimumExecutableSqrDistance = 100;

    [MinMaxRange(0, 100)]
    public MinMaxRange pieItemDistance;
    [MinMaxRange(0, 100)]
    public MinMaxRange pieJumpingAttackDistance;
    [MinMaxRange(0, 100)]
    public MinMaxRange agyoItemDistance;
    [MinMaxRange(0, 100)]
    public MinMaxRange bastetItemDistance;
    [MinMaxRange(0, 100)]
    public MinMaxRange skadiItemDistance;
    [MinMaxRange(0, 100)]
    public MinMaxRange tezcatlipocaItemDistance;
    [MinMaxRange(0, 100)]
    public MinMaxRange zeusItemDistance;

    internal MinMaxRange GetJumpThrowingDistance(ItemType itemType)
    {
        switch (itemType)
        {
            case ItemType.Pie: return pieJumpingAttackDistance;
            case ItemType.AgyoArtifact: return agyoItemDistance;
            case ItemType.BastetArtifact: return pieJumpingAttackDistance;
            case ItemType.SkadiArtifact: return skadiItemDistance;
            case ItemType.TezcaArtifact: return tezcatlipocaItemDistance;
            case ItemType.ZeusArtifact: return pieJumpingAttackDistance;
        }
        return pieJumpingAttackDistance;
    }

    internal MinMaxRange GetThrowingDistance(ItemType itemType)
    {
        switch (itemType)
        {
            case ItemType.Pie: return pieItemDistance;
            case ItemType.AgyoArtifact: return agyoItemDistance;
            case ItemType.BastetArtifact: return pieItemDistance;
            case ItemType.SkadiArtifact: return skadiItemDistance;
            case ItemType.TezcaArtifact: return tezcatlipocaItemDistance;
            case ItemType.ZeusArtifact: return pieItemDistance;
        }
        return pieItemDistance;
    }
}
