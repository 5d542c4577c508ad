/*
 * Contract for a disposable Winner client. BeginInitialize takes optional settings and reports its
 * outcome through the Initialized or InitializationFailed events, and the IsInitializing and
 * IsInitialized properties expose its progress. Drawings are created or opened from DrawingInfo,
 * and the CreateOpen, SaveClose and Backup events carry typed arguments.
 */
using System;
using Elvafen.Int.WinnerDesign.Client;

namespace Elvafen.Int.WinnerDesign;

public interface IWinnerClient : IDisposable
{
    event EventHandler Initialized;
    event EventHandler InitializationFailed;
    event EventHandler<CreateOpenEventArgs> CreateOpen;
    event EventHandler<SaveCloseEventArgs> SaveClose;
    event EventHandler<BackupEventArgs> Backup;
    
    bool IsWinnerInstalled();
    
    void BeginInitialize(WinnerInitSettings settings = null);

    Boolean IsInitializing { get; }
    
    Boolean IsInitialized { get; }

    void CreateDrawing(DrawingInfo drawing);

    void OpenDrawing(DrawingInfo drawing, Boolean readOnly = false);

    Boolean ActivateDrawing(String drawingName);
    
    Boolean CanOpenDrawing { get; }

    Boolean HasOpenDrawing { get; }
}
