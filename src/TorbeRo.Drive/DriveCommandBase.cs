/*
 * Provides the base class for drive commands: a CommandBase with a settable attempts count.
 * ChunkEventHub and ReservedStub are defined alongside it.
 */
using System;
using TorbeRo.Client.Command;

internal class ChunkEventHub
{
    public void Bind(EventHandler<ChunkReadEventArgs> chunkHandler, EventHandler<CompletionEventArgs> completionHandler)
    {
    }

    public ChunkEventHub()
    {
    }
}

internal class ReservedStub
{
    public ReservedStub()
    {
    }
}

public abstract class DriveCommandBase : CommandBase
{
    private int attempts;

    public int Attempts()
    {
        return attempts;
    }

    public void Attempts(int value)
    {
        attempts = value;
    }

    protected DriveCommandBase()
    {
    }
}
