/*
 * Keeps one process-wide registry of game entities, indexed two ways: by a numeric id it hands out
 * and by entity type. An entity calls RegisterEntity to get its id and is later removed either by
 * id or by reference; both removal paths clear the id entry and purge the entity from every type
 * list. Id lookups return null for unknown ids. List queries return fresh copies, optionally
 * filtered by the faction read from each concrete entity class.
 */
using System.Collections.Generic;

public class IxleMexEntityManager
{
    /// <summary>
    /// Private so that Instance is the only way to obtain the manager.
    /// </summary>
    private IxleMexEntityManager()
    {
        _entityCount = 0;
    }

    private static readonly object LockObj = new object();
    private static IxleMexEntityManager _instance;

    public static IxleMexEntityManager Instance
    {
        get
        {
            // The lock makes the null check and the creation one step, so concurrent first calls
            // still share a single instance.
            lock (LockObj)
            {
                if (_instance == null)
                {
                    _instance = new IxleMexEntityManager();
                }
                return _instance;
            }
        }
    }

    /// <summary>
    /// Last id handed out; it only grows, so ids start at 1 and a removed id is never issued again.
    /// </summary>
    private int _entityCount;
    //根据EntityId来保存GameEntity
    private readonly Dictionary<int, FWBaseGameEntity> _entityDicById = new Dictionary<int, FWBaseGameEntity>();
    //根据EntityType来保存GameEntity
    private readonly Dictionary<FWEntityType, List<FWBaseGameEntity>> _entityDicByType = new Dictionary<FWEntityType, List<FWBaseGameEntity>>();

    public FWBaseGameEntity GetEntityFromId(int entityId)
    {
        // Unknown ids and already removed ids both give null rather than throwing.
        return _entityDicById.ContainsKey(entityId) ? _entityDicById[entityId] : null;
    }

    public void RemoveEntity(FWBaseGameEntity entity)
    {
        // Keys are collected first because removing from a Dictionary while enumerating it throws
        // InvalidOperationException; an entity registered twice has two keys and loses both.
        var keysToRemove = new List<int>();
        foreach (var kp in _entityDicById)
        {
            if (kp.Value == entity)
            {
                keysToRemove.Add(kp.Key);
            }
        }
        foreach (var key in keysToRemove)
        {
            _entityDicById.Remove(key);
        }

        // Every type list is searched, not only the one for the current EntityType, because that
        // property has a public setter and the entity is filed under the type it had when it
        // registered. List.Remove drops only the first match in each list.
        foreach (var kp in _entityDicByType)
        {
            kp.Value.Remove(entity);
        }
    }

    public void RemoveEntity(int entityId)
    {
        // An unknown id is ignored.
        if (_entityDicById.ContainsKey(entityId))
        {
            var entity = _entityDicById[entityId];
            _entityDicById.Remove(entityId);

            foreach (var kp in _entityDicByType)
            {
                kp.Value.Remove(entity);
            }
        }
    }

    //将Entity注册到Manager里
    public int RegisterEntity(FWBaseGameEntity entity)
    {
        // Pre-increment: with the counter at 0 the first entity is stored under 1 and 1 is
        // returned, the next one under 2.
        _entityDicById.Add(++_entityCount, entity); //放到Dictionary以便以后查询

        if (_entityDicByType.ContainsKey(entity.EntityType)) //存在EntityType的相关List
        {
            _entityDicByType[entity.EntityType].Add(entity);
        }
        else //不存在，创建一个EntityList
        {
            _entityDicByType.Add(entity.EntityType, new List<FWBaseGameEntity> { entity });
        }
        return _entityCount;
    }

    public List<FWBaseGameEntity> GetGameEntitiesByEntityType(FWEntityType entityType)
    {
        // Returns a copy, so callers may add or remove items without touching the index; a type
        // never registered gives an empty list.
        var entitylist = new List<FWBaseGameEntity>();
        if (_entityDicByType.ContainsKey(entityType))
        {
            entitylist.AddRange(_entityDicByType[entityType]);
        }
        return entitylist;
    }

    public List<FWBaseGameEntity> GetGameEntitiesByEntityTypeForFaction(FWEntityType entityType, FWUIFactionColor faction)
    {
        var entitylist = new List<FWBaseGameEntity>();
        if (_entityDicByType.ContainsKey(entityType))
        {
            var oldEntityList = _entityDicByType[entityType];
            // Each case casts to the concrete class filed under that type and reads its faction; a
            // type with no case here yields an empty list.
            switch (entityType)
            {
                case FWEntityType.Army:
                    foreach (var oldEntity in oldEntityList)
                    {
                        var armyController = (ArmyController)oldEntity;
                        if (armyController != null)
                        {
                            if (armyController.armyInfo.faction == faction)
                            {
                                entitylist.Add(armyController);
                            }
                        }
                    }
                    break;
                case FWEntityType.Soldier:
                    foreach (var oldEntity in oldEntityList)
                    {
                        var soldierController = (SoldierController)oldEntity;
                        if (soldierController != null)
                        {
                            if (soldierController.soldierInfo.faction == faction)
                            {
                                entitylist.Add(soldierController);
                            }
                        }
                    }
                    break;
                case FWEntityType.SoldierRow:
                    foreach (var oldEntity in oldEntityList)
                    {
                        var soldierRowController = (SoldierRowController)oldEntity;
                        if (soldierRowController != null)
                        {
                            // A row's faction comes from its owning army controller.
                            if (soldierRowController.ArmyController.armyInfo.faction == faction)
                            {
                                entitylist.Add(soldierRowController);
                            }
                        }
                    }
                    break;
                // For example, three towers with factions red, blue and red, queried for red, give
                // a list of the two red towers in registration order.
                case FWEntityType.Tower:
                    foreach (var oldEntity in oldEntityList)
                    {
                        var towerEntity = (TowerEntity)oldEntity;
                        if (towerEntity != null)
                        {
                            if (towerEntity.towerInfo.faction == faction)
                            {
                                entitylist.Add(towerEntity);
                            }
                        }
                    }
                    break;
                case FWEntityType.Pet:
                    foreach (var oldEntity in oldEntityList)
                    {
                        var pet = (FWPet)oldEntity;
                        if (pet != null)
                        {
                            if (pet.Faction == faction)
                            {
                                entitylist.Add(pet);
                            }
                        }
                    }
                    break;
            }
        }
        return entitylist;
    }
}
