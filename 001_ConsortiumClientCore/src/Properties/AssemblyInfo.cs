using Consortium.Client.Core;

[assembly: ConsortiumServiceProvider]
