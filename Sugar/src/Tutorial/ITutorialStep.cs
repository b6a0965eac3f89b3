/*
 * One tutorial step: Setup, Execute and Evaluate, with Cleanup and Restore returning strings.
 * IsReady, IsExecuting and IsComplete track its state, and Completed reports a TutorialModeEnum
 * with a string.
 */
using Sugar.Commands;
using System;
using UnityEngine;

namespace Sugar.Tutorial
{
    public interface ITutorialStep
    {
        bool IsComplete { get; set; }
        Action<TutorialModeEnum, string> Completed { get; set; }
        StepInfo StepInfo { get; set; }
        string Restore();
        void Execute();
        void Setup();
        string Cleanup();
        bool IsExecuting { get;}
        bool IsReady { get; }
        void Evaluate();
    }
}
