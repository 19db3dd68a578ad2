/*
 * Interface for controls that reset, initialize with an optional intro, and switch views.
 */
using UnityEngine;

public interface CS_IStateControl {
    void Reset();
    void Init(bool withIntro = false);
    void FinishIntro();
    void SwitchView();
}
