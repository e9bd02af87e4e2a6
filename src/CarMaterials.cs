/// <summary>
/// Values stored in VehicleStatus.ActiveVehicleMaterial: 0 is the quick colour material, 1 is the
/// player-made skin from the paint works.
/// </summary>
public enum CarMaterials { QuickColoursMat = 0, PaintWorksMat = 1 };
