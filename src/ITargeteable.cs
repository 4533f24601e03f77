using System;

/// <summary>
/// Something an ability can aim at; Target hands the value to onTarget.
/// </summary>
public interface ITargeteable
{
    void Target(Action<int> onTarget, int value);
}
