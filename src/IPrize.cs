using UnityEngine;

/// <summary>
/// Numeric values start at 1, so the default value 0 is not a named rarity.
/// </summary>
[System.Serializable]
public enum PrizeRarity
{
    Common = 1,
    Moderate = 2,
    Rare = 3,
}

/// <summary>
/// Prize contract for the prize wheel. The expected call order is GivePlayerPrize, then
/// DoMessageActions, then HasAlreadyGotPrize.
/// </summary>
public interface IPrize
{
    PrizeRarity PrizeRarity { get; }

    /// <summary>
    /// Gives prize should be called before HasAlreadyGotPrize.
    /// Gets all prize in form of interface IPrize.
    /// </summary>
    IPrize GivePlayerPrize();

    /// <summary>
    /// You can add your own side actions or overridee the method.
    /// This method should be called from finishwheel method of prize manager canvas.
    /// This method called before HasAlreadyGotPrize of object that raised event.
    /// </summary>
    void DoMessageActions();

    /// <summary>
    /// Adds object to canvas with default settings. UI moves via DoMessageActions and HasAlreadyGotPrize methods.
    /// </summary>
    /// <param name="obj">The object you want to add</param>
    void AddToUi(GameObject obj);

    /// <summary>
    /// You can add your own side actions or override the method.
    /// This methos should be called after DoMessageActions method.
    /// This method actuallys gives the prize.
    /// </summary>
    /// <returns>Grades player for gaining the prize</returns>
    bool HasAlreadyGotPrize();

    /// <summary>
    /// Animation of prize icon before wheel loses its steam
    /// You have to resize yourself
    /// </summary>
    /// <returns>Time for animation for you to return to the same size as before</returns>
    float StartWheelIconAnimation();

    /// <summary>
    /// Does copy of prize which is of this type.
    /// Needed due some problems it GivePlayerPrize.
    /// </summary>
    /// <returns>Copy of this prize</returns>
    IPrize Copy();
}
