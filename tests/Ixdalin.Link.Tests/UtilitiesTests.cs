/*
 * Tests for shared Link utilities: the Result type, the cache accessor over a distributed cache,
 * polymorphic JSON settings and two JSON converters. Each test builds its own objects; only the
 * cache test resolves anything from a service container.
 */
using Ixdalin.DeviceCommunicator.Dto;
using Ixdalin.Link.DataAccessor.Contracts.Abstractions;
using Ixdalin.Link.DataAccessor.Contracts.Models;
using Ixdalin.Link.DataAccessor.Infrastructure.Bootstrapper;
using Ixdalin.Link.Utilities.Extensions.JsonConverters;
using Ixdalin.Link.Utilities.Extensions.Result;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Caching.Distributed;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;

namespace Ixdalin.Link.Tests;

public class UtilitiesTests
{
    [Fact]
    public void Result_carries_value_or_error()
    {
        // Ok carries a value with IsSuccess set; Fail carries an error string with IsFailure set.
        // The non-generic Ok is checked at 139.
        var ok = Result.Ok(42);
        var failed = Result.Fail<int>("Timeout");

        Assert.True(ok.IsSuccess);
        Assert.Equal(42, ok.Value);
        Assert.True(failed.IsFailure);
        Assert.Equal("Timeout", failed.Error);
        Assert.True(Result.Ok().IsSuccess && !Result.Ok().IsFailure);
    }

    [Fact]
    public async Task Cache_keeps_an_entry_until_it_is_deleted()
    {
        // A memory distributed cache and an HttpContextAccessor are registered before
        // ConfigureLocalKeyValueStore is called with empty configuration, and then ICacheAccessor
        // is resolved.
        var services = new ServiceCollection()
            .AddSingleton<IDistributedCache>(new MemoryDistributedCache(Options.Create(new MemoryDistributedCacheOptions())))
            .AddSingleton<IHttpContextAccessor, HttpContextAccessor>();
        services.ConfigureLocalKeyValueStore(new ConfigurationBuilder().Build());
        var cache = services.BuildServiceProvider().GetRequiredService<ICacheAccessor>();

        Assert.True((await cache.SaveEntry(new DataDto { Key = "HomeWifi", Value = "MyNet" })).IsSuccess);
        // The entry is saved as "HomeWifi" and read back as "homewifi", so the test expects key
        // lookup to ignore case.
        Assert.Equal("MyNet", (await cache.GetEntry("homewifi")).Value.Value);

        await cache.DeleteEntry("HomeWifi");
        // After deletion, a read fails with NotFound; an empty key fails with InvalidArgument
        // rather than throwing.
        Assert.Equal(ResponseMessages.NotFound, (await cache.GetEntry("HomeWifi")).Error);
        Assert.Equal(ResponseMessages.InvalidArgument, (await cache.GetEntry("")).Error);
    }

    [Fact]
    public void Commands_and_statuses_read_back_as_their_subtype()
    {
        var settings = new JsonSerializerSettings().ConfigurePolymorphism();
        // The variable is typed as the base class, so the round trip only gives back
        // RoofMoveCommand if the settings record the subtype.
        ComponentCommand command = new RoofMoveCommand { ComponentId = "c1", Action = RoofAction.Slide, Value = 40 };

        var read = JsonConvert.DeserializeObject<ComponentCommand>(JsonConvert.SerializeObject(command, settings), settings);

        var move = Assert.IsType<RoofMoveCommand>(read);
        Assert.Equal((RoofAction.Slide, 40d, "c1"), (move.Action, move.Value, move.ComponentId));
        // Hand-written JSON whose Discriminator is "Roof_v1" is expected to deserialize as
        // RoofStatus_v1.
        Assert.IsType<RoofStatus_v1>(JsonConvert.DeserializeObject<ComponentStatus>("{\"Discriminator\":\"Roof_v1\",\"ComponentId\":\"s\"}", settings));
    }

    [Fact]
    public void Converters_trim_strings_and_replace_empty_ids()
    {
        Assert.Equal("x", JsonConvert.DeserializeObject<string>("\"  x \"", new TrimmingConverter()));
        // An empty string read as a Guid should give a fresh non-empty Guid; writing Guid.Empty
        // should give JSON null.
        Assert.NotEqual(Guid.Empty, JsonConvert.DeserializeObject<Guid>("\"\"", new NullToNewGuidConverter()));
        Assert.Equal("null", JsonConvert.SerializeObject(Guid.Empty, new NullToNewGuidConverter()));
    }
}
