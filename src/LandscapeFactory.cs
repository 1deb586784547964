/*
 * Builds the control object for a landscape data record by looking up the record's exact runtime
 * type in a table of constructors. Water, rock and country data are registered. Any other type,
 * subclasses of these included, makes the dictionary lookup throw KeyNotFoundException.
 */
using System;
using System.Collections.Generic;

public class LandscapeFactory {
    private delegate LandscapeCtrl Creator(LandscapeData data);

    private readonly Dictionary<Type, Creator> _creatorByType;

    public LandscapeFactory() {
        Dictionary<Type, Creator> creatorByType  = new Dictionary<Type, Creator>();
        creatorByType.Add(typeof(LandscapeWaterData), (data) => new LandscapeWaterCtrl(data));
        creatorByType.Add(typeof(LandscapeRockData), (data) => new LandscapeRockCtrl(data));
        creatorByType.Add(typeof(LandscapeCountryData), (data) => new LandscapeCountryCtrl(data));
        _creatorByType = creatorByType;
    }

    public LandscapeCtrl CreateCtrl(LandscapeData data) {
        return _creatorByType[data.GetType()](data);
    }
}
