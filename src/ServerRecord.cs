/*
 * Holds one record read from a PlayerIO Message. The constructor takes consecutive entries
 * starting at the caller's index and advances that index past them, so several records can be read
 * one after another from one message. All fields except items and version are set only by the
 * constructor, through private setters. Version is never read from the message, and items stays
 * null until ResolveItems runs. The two timestamps are turned from relative tick counts into
 * absolute UTC times when the record is built.
 */
using System;
using PlayerIOClient;
using System.Collections.Generic;

sealed class ServerRecord
{
    /// <summary>
    /// Null until ResolveItems has run.
    /// </summary>
    private ScaledValueCalculator items;
    private uint recordId;
    private string name;
    private string ownerName;
    private string description;
    private uint level;
    /// <summary>
    /// Not part of the message, so it stays 0 until SetVersion is called.
    /// </summary>
    private uint version;
    private double weight;
    private double length;
    private uint count;
    private RobotClass robotClass;
    private uint power;
    private DateTime expiryTime;
    private bool locked;
    private string source;
    private DateTime renewalTime;
    private uint slotCount;
    private uint capacity;
    private uint tier;
    private uint rarity;
    private uint stock;
    private bool active;
    private bool hidden;
    private string code;
    private string label;
    private double score;
    private bool featured;
    private string tag;
    private bool verified;
    private bool isPublic;

    /// <summary>
    /// Reads 28 entries in this exact wire order, which differs from the field order: weight and
    /// length come before count, and count comes before level. An iterator that starts at 5 ends at
    /// 33.
    /// </summary>
    public ServerRecord(Message message, ref uint iterator)
    {
        this.SetRecordId(message.GetUInt(iterator++));
        // Each Get reads at the current iterator value, and the post-increment then moves it one
        // entry on, so the caller's variable always points past the last entry read.
        this.SetName(message.GetString(iterator++));
        this.SetOwnerName(message.GetString(iterator++));
        this.SetDescription(message.GetString(iterator++));
        this.SetWeight(message.GetDouble(iterator++));
        this.SetLength(message.GetDouble(iterator++));
        this.SetCount(message.GetUInt(iterator++));
        this.SetLevel(message.GetUInt(iterator++));
        // Any int is accepted, because the cast does not check that it names a defined RobotClass
        // value.
        this.SetRobotClass((RobotClass)message.GetInt(iterator++));
        this.SetPower(message.GetUInt(iterator++));
        // The long is a TimeSpan tick count in 100-nanosecond units. A value of 36,000,000,000
        // gives an expiry one hour after this constructor runs.
        TimeSpan t = new TimeSpan(message.GetLong(iterator++));
        this.SetExpiryTime(DateTime.UtcNow + t);
        this.SetLocked(message.GetBoolean(iterator++));
        this.SetSource(message.GetString(iterator++));
        // Built the same way, from a fresh DateTime.UtcNow read.
        TimeSpan ts = new TimeSpan(message.GetLong(iterator++));
        this.SetRenewalTime(DateTime.UtcNow + ts);
        // Adding or removing an entry anywhere in this sequence shifts every read after it, so the
        // order must match the message layout exactly.
        this.SetSlotCount(message.GetUInt(iterator++));
        this.SetCapacity(message.GetUInt(iterator++));
        this.SetTier(message.GetUInt(iterator++));
        this.SetRarity(message.GetUInt(iterator++));
        this.SetStock(message.GetUInt(iterator++));
        this.SetActive(message.GetBoolean(iterator++));
        this.SetHidden(message.GetBoolean(iterator++));
        this.SetCode(message.GetString(iterator++));
        this.SetLabel(message.GetString(iterator++));
        this.SetScore(message.GetDouble(iterator++));
        this.SetFeatured(message.GetBoolean(iterator++));
        this.SetTag(message.GetString(iterator++));
        this.SetVerified(message.GetBoolean(iterator++));
        this.SetPublic(message.GetBoolean(iterator++));
    }

    private void SetRecordId(uint value)
    {
        this.recordId = value;
    }

    public uint GetRecordId()
    {
        return this.recordId;
    }

    private void SetName(string value)
    {
        this.name = value;
    }

    public string GetName()
    {
        return this.name;
    }

    private void SetOwnerName(string value)
    {
        this.ownerName = value;
    }

    public string GetOwnerName()
    {
        return this.ownerName;
    }

    private void SetDescription(string value)
    {
        this.description = value;
    }

    public string GetDescription()
    {
        return this.description;
    }

    private void SetLevel(uint value)
    {
        this.level = value;
    }

    public uint GetLevel()
    {
        return this.level;
    }

    public void SetVersion(uint value)
    {
        this.version = value;
    }

    public uint GetVersion()
    {
        return this.version;
    }

    private void SetWeight(double value)
    {
        this.weight = value;
    }

    public double GetWeight()
    {
        return this.weight;
    }

    private void SetLength(double value)
    {
        this.length = value;
    }

    public double GetLength()
    {
        return this.length;
    }

    private void SetCount(uint value)
    {
        this.count = value;
    }

    public uint GetCount()
    {
        return this.count;
    }

    private void SetRobotClass(RobotClass value)
    {
        this.robotClass = value;
    }

    public RobotClass GetRobotClass()
    {
        return this.robotClass;
    }

    private void SetPower(uint value)
    {
        this.power = value;
    }

    public uint GetPower()
    {
        return this.power;
    }

    private void SetExpiryTime(DateTime value)
    {
        this.expiryTime = value;
    }

    /// <summary>
    /// Holds a UTC time, built from DateTime.UtcNow in the constructor.
    /// </summary>
    public DateTime GetExpiryTime()
    {
        return this.expiryTime;
    }

    private void SetLocked(bool value)
    {
        this.locked = value;
    }

    public bool IsLocked()
    {
        return this.locked;
    }

    private void SetSource(string value)
    {
        this.source = value;
    }

    public string GetSource()
    {
        return this.source;
    }

    private void SetRenewalTime(DateTime value)
    {
        this.renewalTime = value;
    }

    /// <summary>
    /// Also a UTC time.
    /// </summary>
    public DateTime GetRenewalTime()
    {
        return this.renewalTime;
    }

    private void SetSlotCount(uint value)
    {
        this.slotCount = value;
    }

    public uint GetSlotCount()
    {
        return this.slotCount;
    }

    private void SetCapacity(uint value)
    {
        this.capacity = value;
    }

    public uint GetCapacity()
    {
        return this.capacity;
    }

    private void SetTier(uint value)
    {
        this.tier = value;
    }

    public uint GetTier()
    {
        return this.tier;
    }

    private void SetRarity(uint value)
    {
        this.rarity = value;
    }

    public uint GetRarity()
    {
        return this.rarity;
    }

    private void SetStock(uint value)
    {
        this.stock = value;
    }

    public uint GetStock()
    {
        return this.stock;
    }

    private void SetActive(bool value)
    {
        this.active = value;
    }

    public bool IsActive()
    {
        return this.active;
    }

    private void SetHidden(bool value)
    {
        this.hidden = value;
    }

    public bool IsHidden()
    {
        return this.hidden;
    }

    private void SetCode(string value)
    {
        this.code = value;
    }

    public string GetCode()
    {
        return this.code;
    }

    private void SetLabel(string value)
    {
        this.label = value;
    }

    public string GetLabel()
    {
        return this.label;
    }

    private void SetScore(double value)
    {
        this.score = value;
    }

    public double GetScore()
    {
        return this.score;
    }

    private void SetFeatured(bool value)
    {
        this.featured = value;
    }

    public bool IsFeatured()
    {
        return this.featured;
    }

    private void SetTag(string value)
    {
        this.tag = value;
    }

    public string GetTag()
    {
        return this.tag;
    }

    private void SetVerified(bool value)
    {
        this.verified = value;
    }

    public bool IsVerified()
    {
        return this.verified;
    }

    private void SetPublic(bool value)
    {
        this.isPublic = value;
    }

    public bool IsPublic()
    {
        return this.isPublic;
    }

    public ScaledValueCalculator GetItems()
    {
        return this.items;
    }

    /// <summary>
    /// Sets items to what ItemResolver.lux returns for the given list and this record's level,
    /// which the constructor has already read. A later call replaces the earlier result.
    /// </summary>
    public void ResolveItems(List<ScaledValueCalculator> allProtectors)
    {
        this.items = ItemResolver.lux(allProtectors, this.GetLevel());
    }
}
