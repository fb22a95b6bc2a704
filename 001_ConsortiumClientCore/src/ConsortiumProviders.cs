using Consortium.Client.Core;

[assembly: ConsortiumServiceProvider(Priority = 10)]
