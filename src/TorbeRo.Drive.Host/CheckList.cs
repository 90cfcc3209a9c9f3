using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// A command-line switch of the host.
/// </summary>
internal class Check
{
    public Check(string name, string description)
    {
        Name = name;
        Description = description;
    }

    /// <summary>
    /// optional: the switch may be left out (Needed is false).
    /// </summary>
    public Check(string name, string description, bool optional)
        : this(name, description)
    {
        Needed = !optional;
    }

    public string Name { get; private set; }

    public string Description { get; private set; }

    /// <summary>
    /// The command line must hold this switch.
    /// </summary>
    public bool Needed { get; set; }

    /// <summary>
    /// The command line held this switch.
    /// </summary>
    public bool Exists { get; private set; }

    internal void Set()
    {
        Exists = true;
    }
}

/// <summary>
/// The host's command line: the switches it knows, and the errors parsing found.
/// </summary>
internal class CheckList
{
    private readonly List<Check> checks = new List<Check>();

    public int ErrorCount { get; private set; }

    public void Add(Check check)
    {
        checks.Add(check);
    }

    /// <summary>
    /// Marks the switches given; an unknown or repeated argument, or a needed switch left out,
    /// counts as an error. Switch names match without regard to case.
    /// </summary>
    public void Parse(string[] args)
    {
        foreach (string arg in args)
        {
            Check check = checks.Find(c => string.Equals(c.Name, arg, StringComparison.OrdinalIgnoreCase));
            if (check == null || check.Exists)
            {
                ErrorCount++;
                continue;
            }
            check.Set();
        }
        foreach (Check check in checks)
        {
            if (check.Needed && !check.Exists)
            {
                ErrorCount++;
            }
        }
    }

    public string GetUsage()
    {
        StringBuilder usage = new StringBuilder();
        foreach (Check check in checks)
        {
            usage.AppendFormat("  {0,-12} {1}", check.Name, check.Description).AppendLine();
        }
        return usage.ToString();
    }
}
