<?xml version="1.0" encoding="utf-8"?>
<!-- Transformation of the stand-in sensor bus's identification documents (scan result and device
     type identification) into the container's form; that bus writes them in that form already. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="no" />
  <xsl:template match="@*|node()">
    <xsl:copy>
      <xsl:apply-templates select="@*|node()" />
    </xsl:copy>
  </xsl:template>
</xsl:stylesheet>
