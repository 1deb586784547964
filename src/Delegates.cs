public delegate void MyDelegate();

public delegate void ChangeEvent();

/// <summary>
/// Builds the extra text of a failed Tool.DataIntegrity check only when it fails.
/// </summary>
public delegate string DataIntegrityDelegate();
